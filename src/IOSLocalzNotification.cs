using UnityEngine;
using System;

/// <summary>
/// Every member has an empty body.
/// </summary>
public class IOSLocalzNotification : MonoBehaviour
{
	public IOSLocalzNotification ()
	{
	}
	/// <summary>
	/// 按一周的时间通知
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="week">Week.</param>
	/// <param name="hour">Hour.</param>
	/// <param name="min">Minute.</param>
	public static void NotificationMessage (string message, int week, int hour, int min, bool isRepeatDay)
	{
	}

	/// <summary>
	/// 自定义时间推送
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="newDate">New date.</param>
	/// <param name="isRepeatDay">If set to <c>true</c> is repeat day.</param>
	public static void NotificationMessage (string message, DateTime newDate, bool isRepeatDay)
	{
	}

	void Awake ()
	{
	}

	void OnApplicationPause (bool paused)
	{
	}

	private void CleanNotification ()
	{
	}
}
