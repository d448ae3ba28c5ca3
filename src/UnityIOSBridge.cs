using System;
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Passes multiplayer and cloud-save bytes between Unity and the iOS host through the __Internal
/// imports. The calls that pass data are skipped in the macOS editor.
/// </summary>
public class UnityIOSBridge : MonoBehaviour
{
	public static string messageFrmIos = null;
	/// <summary>
	/// This side's last turn-order roll, 1 to 8. It is kept so the peer's roll can be compared
	/// against it when it arrives.
	/// </summary>
	static int multiplayerRandomNo;

	[DllImport("__Internal")]
	static extern void _LeaveIosMultiplayer();

	[DllImport("__Internal")]
	static extern int freeMem2(System.IntPtr ptr);
	//recieves a multiplayer message from unity runtime.
	//returns an IntPtr
	//this pointer equals to a byte[] of a specific lenght
	[DllImport("__Internal")]
	static extern System.IntPtr _SendMultiplayerMessageToUnity(out int p);

	[DllImport("__Internal")]
	static extern void _GetMultiplayerMessageFromUnity(System.IntPtr p, int arrLen);

	[DllImport("__Internal")]
	static extern void _StartIosMatchMaking(int playerLvel);

	[DllImport("__Internal")]
	static extern int isYelpInstalled();

	//send a string to Xcode
	[DllImport("__Internal")]
	static extern void _PrintMessageFromUnity(string message);

	//returns a message from iOs runtime of type string
	[DllImport("__Internal")]
	static extern string _MessageFromIOS();

	//frees up the memory of the pointer
	//the pointer created after calling the functions below IS NOT automatically freed after calling.
	//pointers need to be freed manually (if memory is a concern, otherwise just don't bother.)
	[DllImport("__Internal")]
	static extern int freeMem( System.IntPtr ptr );


	//recieves data from Xcode to Unity runtime
	//recieves an IntPtr pointing to a byte[].
	//the out keyword recieves lenght or byte[] amount from Swift
	[DllImport("__Internal")]
	static extern System.IntPtr _SentByteArrayToUnity(out int p);

	//expecting to get a byte[] from unity to iOS runtime
	[DllImport("__Internal")]
	static extern void _GetByteArrayFromUnity(System.IntPtr p, int arrLen);


	//Receives command(a string command) from Swift to Unity.
	void RecieveMessageFromIos(string param)
	{
		// Handles the string commands from the iOS host: "gameready", "message", "disconnected"
		// and "cancelled".
		Debug.Log("Recieved unity message from Ios");

		//if ios gameboard ok
		if(param == "gameready")
		{
			// Int Random.Range excludes the upper bound, so the roll is 1 to 8 and fits in one
			// byte. A roll message is always two bytes: 0x52, then the roll.
			multiplayerRandomNo = UnityEngine.Random.Range(1,9);
			byte[] rollMessage = {0x52,(byte)multiplayerRandomNo};
			SentMultiplayerMessageToIOs(rollMessage);
			Debug.Log("Random no sent: "+rollMessage[1].ToString()+", "+rollMessage.Length);
		}
		else if(param == "message")
		{
			byte[] recvData = GetMultiplayerMessageFromIos();
			if(recvData != null)
			{
				//if message is a random number message
				if(recvData[0] == 0x52)
				{
					// Any payload whose first byte is 0x52 is read as a roll, so board data must
					// not start with that byte. A roll payload needs at least two bytes.
					if(recvData[1] == multiplayerRandomNo)
					{
						//generate another random no to send to iOS end
						multiplayerRandomNo = UnityEngine.Random.Range(1,9);
						// On a tie this side rolls again and resends. The stored roll is replaced,
						// so the next peer roll is compared with the new one.
						byte[] rollMessage = {0x52,(byte)multiplayerRandomNo};
						SentMultiplayerMessageToIOs(rollMessage);
						Debug.Log("Random number was a tie");
					}
					else if(recvData[1] > multiplayerRandomNo)
					{
						// A higher peer roll makes this side the first player and a lower one the
						// second, so two ends running this handler take opposite roles. Either
						// role costs 25 credits. The event name carries the level and the balance
						// after the charge, e.g. level 12 with 500 credits logs
						// "Multiplayer_game_12_475".
						Debug.Log("I am the first player");
						gameController.setMultiPlayerBoard = true;
						HomeTimeAnim.setUpGameboardOk = true;
						gameController.isMultiplayerGame = true;
						
						gameController.savPlayerStats["credits"] = gameController.savPlayerStats["credits"] - 25;

						//Analytics here
						Firebase.Analytics.FirebaseAnalytics.LogEvent("Multiplayer_game_"+
							gameController.savPlayerStats["level"]+
							"_"+gameController.savPlayerStats["credits"]);
					}
					else if(recvData[1] < multiplayerRandomNo)
					{
						Debug.Log("I am the second player");
						// The board is laid out when the first player's board ('P') message arrives.
						gameController.isMultiplayerGame = true;
						gameController.savPlayerStats["credits"] = gameController.savPlayerStats["credits"] - 25;

						//Analytics here
						Firebase.Analytics.FirebaseAnalytics.LogEvent("Multiplayer_game_"+
							gameController.savPlayerStats["level"]+
							"_"+gameController.savPlayerStats["credits"]);
					}
				}
				else
				{
					Debug.Log("This is not a number");
					gameController.unloadBoardPosOnmessRecvd(recvData);
				}
			}
		}



		// These checks run whatever happened above; param values not listed here do nothing.
		if(param == "disconnected")
		{
			gameController.isMultiplayerGame = false;
		}

		if(param == "cancelled")
		{
			gameController.isMultiplayerGame = false;
			ResetGameScene.resetGameSceneScript.RestartGame();
		}
	}

	public static void LeaveIosMultiplayer()
	{
		// The flag is cleared before the native leave call.
		gameController.isMultiplayerGame = false;
		_LeaveIosMultiplayer();
	}

	public static byte[] GetMultiplayerMessageFromIos()
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			int dataLen;
			System.IntPtr receivedBuffer = _SendMultiplayerMessageToUnity(out dataLen);


			Debug.Log("Multiplayer Message, Recieved array size: "+dataLen);

			byte[] values = new byte[dataLen];
			Marshal.Copy(receivedBuffer,values,0,dataLen);

			return values;
		}
		else
		{
			return null;
		}
	}

	public static void SentMultiplayerMessageToIOs(byte[] saveData)
	{
		// The bytes are copied to unmanaged memory because the native call takes a pointer and a
		// length. The buffer is freed as soon as the call returns, so the native side must copy
		// what it needs before returning.
		System.IntPtr intPtr = Marshal.AllocHGlobal(saveData.Length);
		Marshal.Copy(saveData,0,intPtr,saveData.Length);

		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			_GetMultiplayerMessageFromUnity(intPtr,saveData.Length);
		}
		Marshal.FreeHGlobal(intPtr);

		Debug.Log("Multiplayer Message send to iOS");
	}

	public static void StartIosMatchMaking()
	{
		// Matchmaking receives the level tier 1 to 7, not the raw level.
		_StartIosMatchMaking(CalculateGameVariation());
	}

	public static int WegotYelpApp()
	{
		return isYelpInstalled();

	}

	public static void PrintMessageToXcode(string message)
	{
		
		_PrintMessageFromUnity(message);
	}

	public static void MessageFromIOS()
	{
		Debug.Log("" + _MessageFromIOS ());
	}

	public static void GetByteArrayFromIOs()
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			int dataLen;
			System.IntPtr receivedBuffer = _SentByteArrayToUnity(out dataLen);


			Debug.Log("Recieved array size: "+dataLen);

			byte[] values = new byte[dataLen];
			Marshal.Copy(receivedBuffer,values,0,dataLen);

			// The cloud-save bytes go straight to saveLoadManager; nothing is returned to the
			// caller.
			saveLoadManager.ProcessCloudData(values);
		}
	}

	public static void SentByteArrayToIOs(byte[] saveData)
	{
		System.IntPtr intPtr = Marshal.AllocHGlobal(saveData.Length);
		Marshal.Copy(saveData,0,intPtr,saveData.Length);

		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			_GetByteArrayFromUnity(intPtr,saveData.Length);
		}
		Marshal.FreeHGlobal(intPtr);

		Debug.Log("Byte Array sent to iOS");
	}

	internal static int CalculateGameVariation()
	{
		// Maps level to a tier: up to 1 gives 1, 2-19 gives 2, 20-49 gives 3, 50-99 gives 4,
		// 100-149 gives 5, 150-200 gives 6, above 200 gives 7. Level 120 gives 5. The branches
		// cover every int, so 0 is never returned.
		int level = gameController.savPlayerStats["level"];
		int returnIndex = 0;

		if( level > 200)
		{
			returnIndex = 7;
		}
		else if( level > 149)
		{
			returnIndex = 6;
		}
		else if( level > 99)
		{
			returnIndex = 5;
		}
		else if( level > 49)
		{
			returnIndex = 4;
		}
		else if( level > 19)
		{
			returnIndex = 3;
		}
		else if( level > 1)
		{
			returnIndex = 2;
		}
		else if( level < 2)
		{
			returnIndex = 1;
		}

		Debug.Log(returnIndex);
		return returnIndex;
	}
}
