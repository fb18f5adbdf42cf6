// Stand-in for the Android side of the app and its sign-in/analytics SDK (the Java class UnityConnect
// that NativeConnect calls through AndroidJavaClass). No sign-in service is reached: login answers
// on a later frame with the open id of the setting SDK_OPEN_ID, as the SDK would through
// UnitySendMessage; report-role, toast, notifications and postEvent (the analytics sink) print one
// line each.
using System;
using UnityEngine;

namespace Android
{
    public static class UnityConnect
    {
        private static string openId
        {
            get { return Environment.GetEnvironmentVariable("SDK_OPEN_ID") ?? "player-0001"; }
        }

        private static void sendMessage(string method, string info)
        {
            Engine.RunNextFrame(() => GameObject.Find("NativeConnect").SendMessage(method, info));
        }

        public static void callSDKLogin(string info)
        {
            sendMessage("nativeCallBack_Login", openId);
        }

        public static void callSDKChangeAccount(string info)
        {
            sendMessage("nativeCallBack_ChangeAccount", openId);
        }

        public static void callSDKExit(string info)
        {
            sendMessage("nativeCallBack_Exit", info);
        }

        public static void callSDKReportRoleInfo(string info)
        {
            Console.WriteLine("SDK reportRoleInfo: " + info);
        }

        public static void showToast(string info)
        {
            Console.WriteLine("SDK toast: " + info);
        }

        /// <summary>The device's notification service: prints the reminder and its time.</summary>
        public static void addNotification(string message, string time, bool isRepeatDay)
        {
            Console.WriteLine("Notification " + time + ": " + message);
        }

        public static void postEvent(string info)
        {
            Console.WriteLine("SDK postEvent: " + info);
        }
    }
}
