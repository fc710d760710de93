/*
 * Shows Unity log messages in an on-screen report window and assembles a device and session report
 * for the first error. While enabled it listens to Application.logMessageReceived. Each
 * non-warning message is appended to logEnd as rich text with a type line, a coloured title and
 * the stack trace, and the whole accumulated text is written to the window's Text. The first Error
 * or Exception also calls SendError. Other methods open and close the window, change its font
 * size, clear the text, and forward events and screen views to Google Analytics on Android.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SA.Common.Pattern;

public class Reporter : MonoBehaviour {
	public GameObject ButtonOpen;

	string colorEnd;
	string logEnd;
	/// <summary>
	/// Set by the first Error or Exception, so SendError runs at most once per component instance.
	/// </summary>
	bool one_send;
	/// <summary>
	/// Shows the button that opens the report window.
	/// </summary>
	public void Visible(){
		ButtonOpen.SetActive (true);
	}
	
	void OnEnable ()
	{
		// Subscribing here and unsubscribing in OnDisable keeps the handler attached only while
		// the component is enabled.
		Application.logMessageReceived += HandleLog;

	}
	
	void OnDisable ()
	{
		Application.logMessageReceived -= HandleLog;
	}

	void HandleLog (string logString, string stackTrace, LogType type)
	{
		// Warnings are skipped entirely, so they never reach logEnd or the window.
		if (type != LogType.Warning) {
			string typeName;
			switch (type) {
			case LogType.Log:
				typeName = "Log";
				// colorEnd is an RGBA hex value placed into a rich-text color tag. Assert, Error
				// and Exception share the same orange.
				colorEnd = "ffffffff";
				break;
				
			case LogType.Assert:
				typeName = "Assert";
				colorEnd = "ffa500ff";
				break;
				
			case LogType.Error:
				typeName = "Error";
				colorEnd = "ffa500ff";
				break;
				
			case LogType.Exception:
				typeName = "Exception";
				colorEnd = "ffa500ff";
				break;
				
			case LogType.Warning:
				typeName = "Warning";
				colorEnd = "ffff00ff";
				break;
				
			default:
				typeName = "NULL";
				colorEnd = "ffffffff";
				break;				
			}

			
			
			string DescriptionDebug = string.Empty;
			// The description section is added only when Unity supplied a stack trace.
			if (stackTrace.Length > 0) {
				DescriptionDebug = "\n<b>Описание:</b>" + stackTrace;
			}

			// logEnd grows with each message until CleanText empties it with the visible text.
			logEnd += "\n<b>Тип:</b> " + typeName + "\n<color=#" + colorEnd + "><b>Заголовок: " + logString + "</b></color>" + DescriptionDebug;

			// Only the first Error or Exception triggers SendError, with everything logged so far
			// as the report body.
			if(type == LogType.Error || type == LogType.Exception){
				if(!one_send){
					one_send = true;
					SendError(logEnd, logString);
				}
			}
            // The full accumulated log replaces the window text each time, not just the new entry.
            transform.Find("CanvasReport/Window/ScrollView/Viewport/Content/Text").GetComponent<Text>().text = "" + logEnd;
			
		}
	}

	/// <summary>
	/// Collects the log, the device hardware and screen, frame timing, scene, the Photon player
	/// count, stored account fields and the launch count into one text block.
	/// </summary>
	void SendError(string logEnd, string title){
		//собираем данные об устройстве
		// The last frame's time: a 0.02 s frame is shown as 20 msec and 50 FPS.
		float deltaTime = Time.deltaTime;
		float msec = deltaTime * 1000.0f;
		float fpsOut = 1.0f / deltaTime;
		string text_send =	"==System Bug Report Log by Vexel Studio:==\n"
							+"================================\n"
							+"Название игры: " + PlayerPrefs.GetString("GameName") + "\n"
							+ logEnd + "\n"
							+"================================\n"
							+"==Об устройстве:==\n"
							+"================================\n"
							+"Модель: " + SystemInfo.deviceModel + "\n"
							+"Тип: " + SystemInfo.deviceType + "\n"
							+"Имя: " + SystemInfo.deviceName + "\n"
							+"UID: " + SystemInfo.deviceUniqueIdentifier + "\n"
							+"IMEI: " + PlayerPrefs.GetString("IMEI") + "\n"
							+"Оперативная память: " + SystemInfo.systemMemorySize + "\n"
							+"Разрешение экрана: " + Screen.width + "x" + Screen.height + "\n"
							+"Модель видеокарты: " + SystemInfo.graphicsDeviceName + "\n"
							+"Тип: " + SystemInfo.graphicsDeviceType + "\n"
							+"Производитель: " + SystemInfo.graphicsDeviceVendor + "\n"
							+"Многопоточность: " + SystemInfo.graphicsMultiThreaded + "\n"
							+"Уровень шейдеров: " + SystemInfo.graphicsShaderLevel + "\n"
							+"Кол-во процессоров: " + SystemInfo.processorCount + "\n"
							+"Тип процессора: " + SystemInfo.processorType + "\n"
							+"Макс. размер текстур: " + SystemInfo.maxTextureSize + "\n"
							+"Тени: " + SystemInfo.supportsShadows + "\n"
							+"Видеопамять: " + SystemInfo.graphicsMemorySize + "\n"
							+"================================\n"
							+"==О игре:==\n"
							+"================================\n"
							+"FPS: " + fpsOut + "\n"
							+"Msec: " + msec + "\n"
							+"Версия игры: " + PlayerPrefs.GetString("versionName") + "\n"
							+"Версия кода игры: " + PlayerPrefs.GetString("versionCode") + "\n"
							+"Название сцены: " + Application.loadedLevelName + "\n"
							+"Длительность сессии карты: " + Time.timeSinceLevelLoad + "\n"
							+"Длительность сессии игры: " + Time.time + "\n"
							+"Кол-во игроков на сервере: " + PhotonNetwork.playerList.Length + "\n"
							+"================================\n"
			                +"==О игроке:==\n"
			    			+"================================\n"
							+"Google имя игрока: " + PlayerPrefs.GetString("GoogleName") + "\n"
							+"Google ID игрока: " + PlayerPrefs.GetString("GoogleID") + "\n"
							+"Количество запусков игры: " + PlayerPrefs.GetInt("count_run") + "\n"
							+"================================\n"
							+"==JSON Prefs:==\n"
							+"================================\n"
							+"=JSON={JSON}=JSON=\n"
							+"================================";
	}

	#region Октрытие и закрытие окна мини приожения
	
	
	// Открытие окна мини приложения
	public void OpenWindow()
	{
		// Opening the window hides the open button; CloseWindow reverses both.
		transform.Find("CanvasReport/Window").gameObject.SetActive (true);
		transform.Find("CanvasReport/ButtonOpen").gameObject.SetActive(false);
	}
	// Закрытие окна мини приложения
	public void CloseWindow()
	{
		transform.Find("CanvasReport/Window").gameObject.SetActive (false);
		transform.Find("CanvasReport/ButtonOpen").gameObject.SetActive(true);
	}

	#endregion


	#region Прочее

	//Настройка шрифта
	public void FontsChange(string action)
	{
        switch(action)
        {
            case "+":

            // Font size changes in steps of 5; any other action string is ignored.
            transform.Find("CanvasReport/Window/ScrollView/Viewport/Content/Text").GetComponent<Text>().fontSize += 5;

            break;
            case "-":

            transform.Find("CanvasReport/Window/ScrollView/Viewport/Content/Text").GetComponent<Text>().fontSize -= 5;

            break;
        }
	}

    //Очистка текста
    public void CleanText()
    {
        transform.Find("CanvasReport/Window/ScrollView/Viewport/Content/Text").GetComponent<Text>().text = "";
        logEnd = "";
    }

    //GoogleAnalytics
	public void SendEvent(string[] ArrayString)
	{
		// Expects at least three entries, passed in order as the event's three fields.
		Singleton<AndroidGoogleAnalytics>.Instance.SendEvent( ArrayString[0], ArrayString[1], ArrayString[2]);
	}
	
	public void SendEventLong(string[] ArrayString)
	{
		// Expects at least five entries, passed in order.
		Singleton<AndroidGoogleAnalytics>.Instance.SendEvent( ArrayString[0], ArrayString[1], ArrayString[2], ArrayString[3], ArrayString[4]);
	}

	public void SendView(string appScreen)
	{
		Singleton<AndroidGoogleAnalytics>.Instance.SendView(appScreen);
	}
	#endregion
	
}
