using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking; //Networking basic functions
using UnityEngine.Networking.Match; //Networking advanced functions
using UnityEngine.SceneManagement; //SceneManaging functions

namespace Assets.Scripts.Networking.Hub
{
	public class HubManager : MonoBehaviour
	{
		//Name of the matches in the Hub lobby
		public string HubMatchName = "HubMatch";
		public uint MaxPlayers = 32;

		//A list of the matches found in the lobby
		public List<MatchInfoSnapshot> Matches;

		//How many match will be searched by MatchMaker
		public int MaxMatchSearchAmount = 10;

		//Increments by 1 for each match; the index of the Matches
		int oldroomnum = -1;
		public int currentMatchIndex;
		int currentSearchIndex;
		bool IsServer;
		MatchInfo MatchInfo;
		MatchInfo HostInfo;
		public GameObject me;
		public bool codetrue;
		string CodeURL = "http://www.codecheck.example/Code.php?";
		string Code;
		bool canstart;
		/// <summary>
		/// The downloaded page must contain this text before any match search starts.
		/// </summary>
		string codestring = "01010111 01001111 01010000 01010010";
		public bool Finding;

		void Start()
		{
			// Matchmaking starts at once, but FindMatches retries every second until the code
			// check sets canstart.
			StartCoroutine(GetCode());
			NetworkManager.singleton.StartMatchMaker();
			FindMatches(currentSearchIndex, MaxMatchSearchAmount);
			me = GameObject.FindWithTag("MyPlayer");
		}
		public void ReStart()
		{
			StartCoroutine(GetCode());
			NetworkManager.singleton.StartMatchMaker();
			FindMatches(currentSearchIndex, MaxMatchSearchAmount);
			me = GameObject.FindWithTag("MyPlayer");
		}

		//Gets code and checks it
		IEnumerator GetCode()
		{
			WWW GetCodeAttempt = new WWW(CodeURL);
			yield return GetCodeAttempt;
			if (GetCodeAttempt.error != null)
			{
				Error();
			}
			else
			{
				Code = GetCodeAttempt.text;
				checkcode();
			}

		}
		public void checkcode()
		{
			// Runs only once; after the first result codetrue is set whether or not the text
			// matched, so canstart stays false on a mismatch.
			if (!codetrue)
			{
				if (Code.Contains(codestring))
				{
					canstart = true;
					codetrue = true;
				}
				else
				{
					codetrue = true;
				}
			}
		}
		public void Error()
		{
		}

		//Checks for more matches.
		public void Restart()
		{
			// Starts one past the current search index, with the range end left at
			// MaxMatchSearchAmount.
			FindMatches(currentSearchIndex + 1, MaxMatchSearchAmount);
		}

		//Only used for debugging
		void OnApplicationQuit()
		{
			Debug.Log("Application ending after " + Time.time + " seconds");
		}

		//Called on gameobject destroy
		public void OnDestroy()
		{
			if (IsServer)
			{
				NetworkServer.Shutdown();
				NetworkManager.singleton.StopHost();
			}
			else
			{
				NetworkManager.singleton.StopHost();
				NetworkManager.singleton.StopClient();
			}
			NetworkManager.singleton.StopMatchMaker();
		}

		//Called when the Host or client left the game
		public void OnMatchDestroy(bool success, string extendedInfo)
		{
			print("SHIT");
		}

		//Find a match between startIndex and endIndex
		void FindMatches(int startIndex, int endIndex)
		{
			// Until canstart is true, FindMatches reschedules itself through restartfind, with no
			// limit on retries.
			if (canstart)
			{
				Debug.Log("Finding Matches between #" + startIndex + " and #" + endIndex);
				Finding = true;
				NetworkManager.singleton.matchMaker.ListMatches(startIndex, endIndex, HubMatchName, true, 0, 0, OnInternetMatchList);
			}
			else
			{
				Invoke("restartfind", 1);
			}
		}
		public void restartfind()
		{
			FindMatches(currentSearchIndex, MaxMatchSearchAmount);
		}

		//Create a match and host it
		public void CreateMatch()
		{
			Debug.Log("Found no Match, creating new one.");
			// Clears the pending restartfind call so searching doesn't go on while hosting.
			CancelInvoke();
			NetworkManager.singleton.StartMatchMaker();
			NetworkManager.singleton.matchMaker.CreateMatch(HubMatchName, MaxPlayers, true, string.Empty, string.Empty, string.Empty, 0, 0, OnInternetMatchCreate);
		}

		//Join match of index matchIndex
		void JoinMatch(int matchIndex)
		{
			// An index past the end is clamped to the last match; Matches must hold at least one
			// entry.
			if (matchIndex >= Matches.Count)
			{
				matchIndex = Matches.Count - 1;
			}
			Debug.Log("Trying to join Match #" + matchIndex + ".");
			NetworkManager.singleton.StopServer();
			// Asking for the same index twice in a row hosts a new match instead of retrying the
			// one that failed.
			if (oldroomnum != matchIndex)
			{
				print("hi");
				NetworkManager.singleton.matchMaker.JoinMatch(Matches[matchIndex].networkId, string.Empty, string.Empty, string.Empty, 0, 0, OnJoinInternetMatch);
			}
			else
			{
				NetworkManager.singleton.StartMatchMaker();
				CreateMatch();
			}
			oldroomnum = matchIndex;
		}

		//Called when a match is created
		void OnInternetMatchCreate(bool success, string extendedInfo, MatchInfo matchInfo)
		{
			if (success)
			{
				CancelInvoke();
			// IsServer decides how OnDestroy shuts down networking.
			IsServer = true;
			HostInfo = matchInfo;
			NetworkServer.Listen(HostInfo, 9000); //Start server to listen for clients
			Finding = false;
			NetworkManager.singleton.StartHost(HostInfo); //Host the server
			}
			else
			{
				// On failure everything is stopped and creation is tried again, with no limit on
				// retries.
				Debug.LogError("Create match failed");
				OnDestroy();
				NetworkManager.singleton.StartMatchMaker();
				CreateMatch();
			}
		}

		//Called when we connected to a match
		void OnJoinInternetMatch(bool success, string extendedInfo, MatchInfo matchInfo)
		{
			if (success)
			{
				print(matchInfo);
				NetworkManager.singleton.StartClient(matchInfo); //Start client
				Finding = false;
			}
			else
			{
				//If we don't have another match to see (matches currently instanced), search further.
				Debug.Log("Could not join Match.");
				// Tries each listed match in turn before searching the next page.
				currentMatchIndex++;
				if (Matches.Count > currentMatchIndex)
				{
					JoinMatch(currentMatchIndex);
					return;
				}
				Debug.Log("Matches are full.");
				currentMatchIndex = 0;
				// The next search begins MaxMatchSearchAmount further on, e.g. 10 to 20 with the
				// default, then 20 to 30.
				currentSearchIndex += MaxMatchSearchAmount;
				FindMatches(currentSearchIndex, currentSearchIndex + MaxMatchSearchAmount);    
			}
		}

		//Called when we found matches
		void OnInternetMatchList(bool success, string extendedInfo, List<MatchInfoSnapshot> matches)
		{
			if (!success)
			{
				Debug.LogError("Couldn't connect to match maker");
				return;
			}

			//If no matches, create one
			if (matches.Count == 0)
			{
				CreateMatch();
				return;
			}
			//If we found matches, display them in the Matches Variable
			Matches = matches;

			//Join first match
			JoinMatch(currentMatchIndex);
		}

		//Called when we get disconnected from a server
		public void OnDisconnectedFromServer(NetworkDisconnection disconnect)
		{       
			Debug.LogError(disconnect);
		}

		//Called when a match gets disconnected
		public void OnMatchDropConnection(bool success, string extendedInfo)
		{
			Debug.LogError("DROPPING MY BABY");
			JoinMatch(currentMatchIndex);
		}
	}
}
