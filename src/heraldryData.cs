/*
 * Heraldry configuration row; init loads the table fields and then refills list_parts with pos1 to
 * pos4 in that order, so a repeated call never duplicates parts.
 */
using System.Collections.Generic;

public class heraldryData : itemData
{
    public int lvl_need;
    public int skill_id;
    public int pos1;
    public int pos2;
    public int pos3;
    public int pos4;
    public string texiao;
    public string txxiao_limian;
    public List<int> list_parts = new List<int>();
    public void init()
    {
        initTable();

        this.list_parts.Clear();
        this.list_parts.Add(pos1);
        this.list_parts.Add(pos2);
        this.list_parts.Add(pos3);
        this.list_parts.Add(pos4);
    }
}
