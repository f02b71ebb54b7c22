/*
 * Static helpers that attach a list of panels to a mediator, an observer list or a command action.
 * BindMediator links both ways: each panel gets the mediator and is added to its panel list, while
 * BindObserver only fills the observer's list.
 */
using System;
using System.Collections.Generic;
using BaseUI;

namespace MyTools
{
    public partial class Tools
    {
        public static void BindMediator(DemoMediator med, List<BasePanel> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                list[i].Mediator = med;
                med.list_panel.Add(list[i]);
            }
        }

        public static void BindObserver(DemoLogicData logic, List<BasePanel> list)
        {
            logic.list_observer.AddRange(list);
        }

        public static void BindCommand(Action<string> command, List<BasePanel> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                list[i].Command = command;
            }
        }
    }
}
