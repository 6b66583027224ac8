/*
 * Keeps one log listener alive across scene loads and routes each Unity log message to a handler
 * chosen by its log type.
 */
using UnityEngine;

public class LogRouter : MonoBehaviour
{
#region Singleton

	private static LogRouter Instance { get; set; }
	
	private void Awake()
	{
		// Any later copy destroys its own GameObject at once and returns, so only the first
		// instance stays and registers the callback.
		if( Instance != null )
		{
			DestroyImmediate(gameObject);
			return;
		}
		
		Instance = this;
		DontDestroyOnLoad(gameObject);
		
		OnEnable();
	}
	
#endregion
	
	private void OnEnable()
	{
		Application.RegisterLogCallback(OnLog);
	}
	
	private void OnDisable()
	{
		// Passing null removes the registered callback, so a disabled router stops receiving
		// messages until it is enabled again.
		Application.RegisterLogCallback(null);
	}
	
	private void OnLog(string condition, string stackTrace, LogType type)
	{
		switch (type)
		{
			case LogType.Assert:
				LogAssertion(condition, stackTrace);
				break;
			
			case LogType.Error:
				LogError(condition, stackTrace);
				break;
			
			case LogType.Exception:
				LogException(condition, stackTrace);
				break;
			
			case LogType.Warning:
				LogWarning(condition, stackTrace);
				break;
			
			case LogType.Log:
				LogMessage(condition, stackTrace);
				break;
		}
	}
	
	private void LogAssertion(string condition, string stackTrace)
	{

	}
	
	private void LogException(string condition, string stackTrace)
	{

	}
	
	private void LogError(string condition, string stackTrace)
	{
		
	}
	
	private void LogWarning(string condition, string stackTrace)
	{
		
	}
	
	private void LogMessage(string condition, string stackTrace)
	{

	}
}
