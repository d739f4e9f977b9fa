/*
 * One cloud save in an account's list, filled from a server JSON entry; SaveListPanel shows its
 * name and time and loads it by this record.
 */
using System;
using System.Globalization;
using LitJson;

public class GameArchiving
{
    public long ID;
    public string Account;
    public string Name;
    public string Device;
    public DateTime LastWriteTime;

    public void ToGameArchiving(JsonData json)
    {
        // Parsing the value's text reads the ID whether it came as a number or a string.
        ID = long.Parse(json["ID"].ToString());
        Account = (string)json["Account"];
        Name = (string)json["Name"];
        Device = (string)json["Device"];
        // Any other time format throws FormatException.
        LastWriteTime = DateTime.ParseExact((string)json["LastWriteTime"], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }
}
