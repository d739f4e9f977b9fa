// Stand-in for the game's Android storage helper (com.daldemex.pigBro2.Storage): the device's external
// and internal storage folders under one device folder, its serial number and Android id.
using System;
using System.IO;

namespace com.daldemex.pigBro2
{
    public static class Storage
    {
        public static string DeviceFolder = Path.Combine(Path.GetTempPath(), "android-device");
        public static string SerialNum = "TV0000001";
        public static string AndroidID = "a1b2c3d4e5f60718";

        public static string GetExternalStoragePath(object activity)
        {
            return Directory.CreateDirectory(Path.Combine(DeviceFolder, "sdcard")).FullName;
        }

        public static string GetInternalStoragePath(object activity)
        {
            return Directory.CreateDirectory(Path.Combine(DeviceFolder, "data", "files")).FullName;
        }

        public static string GetSerialNum(object activity)
        {
            return SerialNum;
        }

        public static string GetAndroidID(object activity)
        {
            return AndroidID;
        }
    }
}
