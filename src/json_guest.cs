/*
 * Two plain data classes: one holds an int and a nested object with three strings.
 */
using UnityEngine;

public class json_guest
{
    public json_guest_data d;
    public int r;
}
public class json_guest_data
{
    public string id;
    public string token;
    public string key;
}
