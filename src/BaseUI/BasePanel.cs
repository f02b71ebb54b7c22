using UnityEngine;
using System;
using System.Collections.Generic;

namespace BaseUI
{
	/// <summary>
	/// A UI panel bound to a mediator (which knows all panels), to the logic data it observes and
	/// to the command it sends its input through.
	/// </summary>
	public class BasePanel : MonoBehaviour
	{
		public DemoMediator Mediator;
		public Action<string> Command;

		/// <summary>
		/// Called by the observed logic data after it changed.
		/// </summary>
		public virtual void OnDataChanged(DemoLogicData data)
		{
		}
	}

	public static class PanelBinder
	{
		/// <summary>
		/// The panels under root, inactive ones included.
		/// </summary>
		public static List<BasePanel> BindPanel(this GameObject root)
		{
			return new List<BasePanel>(root.GetComponentsInChildren<BasePanel>(true));
		}
	}

	public class DemoMediator
	{
		public List<BasePanel> list_panel = new List<BasePanel>();
	}

	/// <summary>
	/// The data the panels show: each command is recorded and the observers told.
	/// </summary>
	public class DemoLogicData
	{
		public List<BasePanel> list_observer = new List<BasePanel>();
		public List<string> list_command = new List<string>();
		public Action<string> m_Command;

		public DemoLogicData()
		{
			m_Command = OnCommand;
		}

		void OnCommand(string cmd)
		{
			list_command.Add(cmd);
			for (int i = 0; i < list_observer.Count; i++)
			{
				list_observer[i].OnDataChanged(this);
			}
		}
	}
}
