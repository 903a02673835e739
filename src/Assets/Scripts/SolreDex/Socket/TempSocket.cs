/*
 * Acts as the game-side front for a socket connection used for team rooms, invites and hunter
 * battles. Public methods send requests through SocketController, and each reply is parsed into a
 * data object by a matching callback. Replies are not delivered directly: InvokeEvent queues them
 * so listeners registered by SOCKET_KEY receive them after the next fixed update. Server pushes
 * such as room updates, boss info and room counts are wired in Start. FixedUpdate turns a stored
 * error or disconnect into a single event while the connection is marked connected.
 */
using SolreDex.Socket.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using MiniJSON;

public class TempSocket : MonoBehaviour
{
	public enum SOCKET_KEY
	{
		NONE,
		CONNECT,
		INIT,
		GET_DISTRICT,
		GET_LOBBY,
		GET_INVITED,
		GET_INVITE,
		INVITE,
		NEW_ROOM,
		JOIN_ROOM,
		CHANGE_TEAM,
		ROOM_CLOSED,
		QUIT_ROOM,
		WAIT_READY,
		NEW_PLAYER,
		KICKED,
		KICK_PLAYER,
		ALL_READY,
		UPDATE_ROOM_INFO,
		DISCONNECTED,
		ERROR_HANDLE,
		BOSS_INFO,
		ROOM_COUNT
	}

	private static TempSocket __instance;
	/// <summary>
	/// Created on first access, and created again after closeConnection destroys the object,
	/// because a destroyed Unity object compares equal to null.
	/// </summary>
	private static TempSocket _instance
	{
		get 
		{
			if(__instance == null)
				__instance = iMono.CreateGameObject<TempSocket>("[TempSocket]");
			
			return __instance;
		}
	}


	/// <summary>
	/// One SocketEvent per key, created the first time a listener is added for that key.
	/// </summary>
	private Dictionary<SOCKET_KEY, SocketEvent> _events;
	/// <summary>
	/// Callbacks grouped by the instance ID of the GameObject that owns them, so
	/// RemoveListenerFromMe can drop them all without knowing their keys.
	/// </summary>
	private Dictionary<int, List<UnityAction<object>>> _eventActions;

	public bool connected;

	/// <summary>
	/// Holds the first error message received; later errors are ignored while it is set.
	/// </summary>
	private string error = null;
	private bool disconnected = false;

	public static TempSocket GetInstance()
	{
		return _instance;
	}

	/// <summary>
	/// Callbacks are registered before connecting, so a push that arrives right after the
	/// connection opens is already handled.
	/// </summary>
	public void connect()
	{
		SocketController.instance.setCallback(SocketResultType.nextUserTurn, startBattleCallback);
		SocketController.instance.setCallback(SocketResultType.disconnected, disconnectedCallback);
		SocketController.instance.setCallback(SocketResultType.error, errorCallback);

		connected = false;

		SocketController.instance.connect(connectCallback);
	}

	void connectCallback(string data)
	{
		// If the connect callback fires more than once, init is sent only on the first call after
		// connect() resets the flag.
		if (connected)
			return;
		
		connected = true;

		init();

	}

	public void init()
	{
		Dictionary<string, object> options = new Dictionary<string, object>();
		// The user ID is cast to int, and the token comes from the HTTP session, so both must
		// already be set before the socket connects.
		options.Add("userID", (int)GlobalData.GetInstance().playerProfile.userId);
		options.Add("token", ServerConnection.GetInstance().token);

		SocketController.instance.emit(SocketRequest.init, SocketResultType.teamInfo, options, initCallback);
	}

	void initCallback(string data)
	{
		TeamInfo teamInfo = JsonUtility.FromJson<TeamInfo>(data);
		
		InvokeEvent(SOCKET_KEY.INIT, teamInfo);
	}

	public void startBattle()
	{
		SocketController.instance.emit(SocketRequest.startBattle, SocketResultType.nextUserTurn, null, startBattleCallback);
	}

	void startBattleCallback(string data)
	{
		// The "room" entry is required and goes into the hunter stage data, while "serverTime" is
		// optional and only syncs the timer when present.
		var dictionary = (Dictionary<string, object>)Json.Deserialize(data);
		var room = (Dictionary<string, object>)dictionary["room"];

		StageDataLoader.GetInstance().Parse_Hunter(room);

		if (dictionary.ContainsKey("serverTime"))
		{
			TimerController.getInstance().updateCurrentTime(dictionary["serverTime"]);
		}

		StageDataLoader.GetInstance().LoadFromServer();


		// The stage is parsed and loaded before the hunter scene is loaded, so the scene finds its
		// data ready.
		AutoFade.LoadLevelAsync(ScreenId.HUNTER,0,0,new Color(0, 0, 0), true, null);
	}

	void disconnectedCallback(string data)
	{
		InvokeEvent(SOCKET_KEY.DISCONNECTED, data);
	}

	void errorCallback(string data)
	{
		InvokeEvent(SOCKET_KEY.ERROR_HANDLE, data);
	}

	// Use this for initialization
	void Awake()
	{
		// The maps are created in Awake so AddListener works as soon as the object exists, even
		// before Start.
		_events = new Dictionary<SOCKET_KEY, SocketEvent>();
		_eventActions = new Dictionary<int, List<UnityAction<object>>>();
	}

	// Use this for initialization
	void Start()
	{
		// These handlers cover messages the server sends without a request, so they stay
		// registered for the life of the object.
		SocketController.instance.setCallback(SocketResultType.roomInfo, UpdateRoomCallback);
		SocketController.instance.setCallback(SocketResultType.roomClosed, roomClosedCallback);

		SocketController.instance.setCallback(SocketResultType.huntingBoss, huntingBossCallback);
		SocketController.instance.setCallback(SocketResultType.roomCount, roomCountCallback);

		SocketController.instance.setCallback(SocketResultType.inviteList, getInviteCallback);

		SocketController.instance.setCallback(SocketResultType.error, errorHandleCallback);
		SocketController.instance.setCallback(SocketResultType.disconnected, disconnectCallback);

	}
		

	/// <summary>
	/// The same callback added twice is stored twice in both the event and the ownership list.
	/// </summary>
	public void AddListener(SOCKET_KEY eventKey, UnityAction<object> callback)
	{
		SocketEvent evt = new SocketEvent();
		if (_events.ContainsKey(eventKey))
			evt = (SocketEvent)_events[eventKey];
		else
			_events.Add(eventKey, evt);
		evt.AddListener(callback);

		// Only callbacks whose target is a MonoBehaviour are tracked by owner; static methods or
		// lambdas without such a target can only be removed by key.
		MonoBehaviour item = callback.Target as MonoBehaviour;
		if (item != null)
		{
			int id = item.gameObject.GetInstanceID();
			if (!_eventActions.ContainsKey(id))
				_eventActions.Add(id, new List<UnityAction<object>>());
			_eventActions[id].Add(callback);
		}
	}

	public void RemoveListener(SOCKET_KEY eventKey, UnityAction<object> callback)
	{
		if (_events.ContainsKey(eventKey)) {
			SocketEvent evt = (SocketEvent)_events [eventKey];
			evt.RemoveListener (callback);
		}

		MonoBehaviour item = callback.Target as MonoBehaviour;
		
		if (item != null)
		{
			int id = item.gameObject.GetInstanceID();

			if (_eventActions.ContainsKey(id))
				_eventActions[id].Remove(callback);
		}

	}
		
	/// <summary>
	/// The ownership map is cleared only when this key is the sole entry in _events; with more
	/// keys, owner entries stay and may still list the removed callbacks.
	/// </summary>
	public void RemoveAllListener(SOCKET_KEY eventKey)
	{
		if (_events.ContainsKey(eventKey))
		{
			SocketEvent evt = (SocketEvent)_events[eventKey];
			evt.RemoveAllListeners();
		}
		if (_events.Count <= 1 && _events.ContainsKey(eventKey))
			_eventActions.Clear();
	}

	public void RemoveListenerFromMe(GameObject go)
	{
		// The ID must come from the GameObject itself, because AddListener records
		// item.gameObject.GetInstanceID(), not the component's ID.
		int id = go.GetInstanceID();
		if (!_eventActions.ContainsKey(id))
			return;
		// Each owned action is removed from every key's event, because the ownership map does not
		// record which key it was added under.
		foreach (KeyValuePair<SOCKET_KEY, SocketEvent> pair in _events)
		{
			SocketEvent evt = pair.Value;

			foreach (var action in _eventActions[id])
			{
				evt.RemoveListener(action);
			}
		}
		_eventActions[id].Clear();
		_eventActions.Remove(id);
	}

	void InvokeEvent(SOCKET_KEY key, object param)
	{
		StartCoroutine(InvokeEventDelay(key, param));
	}

	System.Collections.IEnumerator InvokeEventDelay(SOCKET_KEY key, object param)
	{
		// Waiting for the next fixed update means listeners run inside Unity's coroutine loop
		// after the socket callback has returned, one physics step later.
		yield return new WaitForFixedUpdate ();

		if (_events.ContainsKey(key))
		{
			_events[key].Invoke(param);
		}
	}



	// 소켓에서 구역 정보를 받아온다. 입장하는 역할이 아니라 진행상황정보만 받아오는 것
	public void getDistrict()
	{
		// The district data only reports progress; no entry takes place.
		SocketController.instance.emit(SocketRequest.getDistrict, SocketResultType.districtInfo, null, getDistrictCallback);
	}

	void getDistrictCallback(string data)
	{
		DistrictInfo info = JsonUtility.FromJson<DistrictInfo>(data);

		InvokeEvent(SOCKET_KEY.GET_DISTRICT, info);
	}

	public void getLobby(int stageId)
	{
		Dictionary<string, object> options = new Dictionary<string, object>();
		options.Add("stageID", stageId);

		SocketController.instance.emit(SocketRequest.getLobby, SocketResultType.lobbyInfo, options, getLobbyCallback);
	}

	void getLobbyCallback(string data)
	{
		LobbyInfo info = JsonUtility.FromJson<LobbyInfo>(data);

		InvokeEvent(SOCKET_KEY.GET_LOBBY, info);
	}

	public void newRoom(bool canJoin, bool midJoin, int teamID)
	{
		Dictionary<string, object> options = new Dictionary<string, object>();
		options.Add("canJoin", canJoin);
		options.Add("midJoin", midJoin);
		options.Add("teamID", teamID);

		SocketController.instance.emit(SocketRequest.newRoom, SocketResultType.roomInfo, options, newRoomCallback);
	}

	void newRoomCallback(string data)
	{
		RoomInfo info = JsonUtility.FromJson<RoomInfo>(data);

		// Registering UpdateRoomCallback again means later roomInfo pushes for this room reach
		// listeners as NEW_PLAYER.
		SocketController.instance.setCallback(SocketResultType.roomInfo, UpdateRoomCallback);
		InvokeEvent(SOCKET_KEY.NEW_ROOM, info);
	}

	public void changeTeam(int teamID)
	{
		Dictionary<string, object> options = new Dictionary<string, object>();
		options.Add("teamID", teamID);

		SocketController.instance.emit(SocketRequest.changeTeam, SocketResultType.roomInfo, options, changeTeamCallback);
	}

	void changeTeamCallback(string data)
	{
	}

	public void invite(int friendUserID)
	{
		Dictionary<string, object> options = new Dictionary<string, object>();
		options.Add("userID", friendUserID);

		SocketController.instance.emit(SocketRequest.invite, SocketResultType.friendInvite, options, inviteCallback);
	}

	void inviteCallback(string data)
	{
		RoomUser info = JsonUtility.FromJson<RoomUser>(data);

		InvokeEvent(SOCKET_KEY.INVITE, info);
	}


	public void getInvite()
	{
		SocketController.instance.emit(SocketRequest.getInvite, SocketResultType.inviteList, null, getInviteCallback);
	}
	
	void getInviteCallback(string data)
	{
		InviteList info = JsonUtility.FromJson<InviteList>(data);

		InvokeEvent(SOCKET_KEY.GET_INVITE, info);
	}

	public void joinRoom(string roomID, int teamID)
	{
		Dictionary<string, object> options = new Dictionary<string, object>();
		options.Add("roomID", roomID);
		options.Add("teamID", teamID);

		SocketController.instance.emit(SocketRequest.joinRoom, SocketResultType.roomInfo, options, joinRoomCallback);
	}

	void joinRoomCallback(string data)
	{
		RoomInfo info = JsonUtility.FromJson<RoomInfo>(data);

		SocketController.instance.setCallback(SocketResultType.roomInfo, UpdateRoomCallback);
		InvokeEvent(SOCKET_KEY.JOIN_ROOM, info);
	}

	public void quitRoom()
	{
		SocketController.instance.emit(SocketRequest.quitRoom, SocketResultType.quitedRoom, null, quitRoomCallback);
	}

	void quitRoomCallback(string data)
	{
		RoomInfo info = JsonUtility.FromJson<RoomInfo>(data);

		InvokeEvent(SOCKET_KEY.QUIT_ROOM, info);
	}

	public void kickPlayer(int userID)
	{
		Dictionary<string, object> options = new Dictionary<string, object>();
		options.Add("userID", userID);

		// The reply goes to UpdateRoomCallback, so listeners see a kick result as a NEW_PLAYER
		// room update.
		SocketController.instance.emit(SocketRequest.kickPlayer, SocketResultType.roomInfo, options, UpdateRoomCallback);
	}

	void kickPlayerCallback(string data)
	{
		RoomInfo info = JsonUtility.FromJson<RoomInfo>(data);

		InvokeEvent(SOCKET_KEY.KICK_PLAYER, info);
	}

	public void ready()
	{
		Dictionary<string, object> options = new Dictionary<string, object>();

		SocketController.instance.emit(SocketRequest.ready, SocketResultType.roomInfo, options, UpdateRoomCallback);
	}

	/// <summary>
	/// Sends nothing; it only sends the next nextUserTurn message to waitReadyCallback.
	/// </summary>
	public void waitReady() // await next user's turn - wait ready
	{
		SocketController.instance.setCallback(SocketResultType.nextUserTurn, waitReadyCallback);
	}

	void waitReadyCallback(string data)
	{
		RoomInfo info = JsonUtility.FromJson<RoomInfo>(data);

		InvokeEvent(SOCKET_KEY.WAIT_READY, info);
	}

	public void allReady()
	{
		// This replaces the nextUserTurn handler, so whichever of waitReady, allReady or connect
		// registered it last decides how the message is handled.
		SocketController.instance.setCallback(SocketResultType.nextUserTurn, allReadyCallback);
	}

	void allReadyCallback(string data)
	{
		RoomInfo info = JsonUtility.FromJson<RoomInfo>(data);

		InvokeEvent(SOCKET_KEY.ALL_READY, info);
	}

	public void newPlayer() //when somebody latecomer is come in a room or battle
	{
		SocketController.instance.setCallback(SocketResultType.roomInfo, UpdateRoomCallback);
	}

	/// <summary>
	/// Every roomInfo update, including replies to ready and kickPlayer, is dispatched under
	/// NEW_PLAYER.
	/// </summary>
	void UpdateRoomCallback(string data)
	{
		RoomInfo info = JsonUtility.FromJson<RoomInfo>(data);

		InvokeEvent(SOCKET_KEY.NEW_PLAYER, info);
	}

	public void isKicked()
	{
		SocketController.instance.setCallback(SocketResultType.isKicked, isKickedCallback);
	}

	void isKickedCallback(string data)
	{
		WaitReady info = JsonUtility.FromJson<WaitReady>(data);

		InvokeEvent(SOCKET_KEY.KICKED, info);
	}

	public void roomClosed()
	{
		Dictionary<string, object> options = new Dictionary<string, object>();

		// A quitRoom request is sent here, and the result is expected as roomClosed, not
		// quitedRoom.
		SocketController.instance.emit(SocketRequest.quitRoom, SocketResultType.roomClosed, options, roomClosedCallback);
	}
	void roomClosedCallback(string data)
	{
		WaitReady info = JsonUtility.FromJson<WaitReady>(data);

		InvokeEvent(SOCKET_KEY.ROOM_CLOSED, info);

	}

	void huntingBossCallback(string data)
	{
		Debug.Log("huntingBossCallback " + data);
		// The boss payload is read with the same DistrictInfo layout used for district info.
		DistrictInfo info = JsonUtility.FromJson<DistrictInfo>(data);

		InvokeEvent(SOCKET_KEY.BOSS_INFO, info);

	}
		
	void roomCountCallback(string data)
	{
		Debug.Log("roomCountCallback " + data);
		RoomCount info = JsonUtility.FromJson<RoomCount>(data);

		InvokeEvent(SOCKET_KEY.ROOM_COUNT, info);

	}

	void disconnectCallback(string data)
	{
		if (disconnected == false)
		{
			// we only want to handle once
			disconnected = true;
		}
	}

	void errorHandleCallback(string data)
	{
		if (error == null)
		{
			// we only want to handle once
			error = data;
		}
	}

	public void closeConnection()
	{
		SocketController.instance.disconnect();

		// Destroying the object drops every registered listener; the next GetInstance call creates
		// a new instance with empty maps.
		Destroy(gameObject);
	}

	void FixedUpdate()
	{
		// An error takes priority over a disconnect, and setting connected to false makes sure
		// only one of the two events fires for each connection.
		if (connected && error != null)
		{
			// if we're connected to a socket and an error occurred
			connected = false;
			// remember that we're not connected to a socket anymore

			InvokeEvent (SOCKET_KEY.ERROR_HANDLE, error);
		}
		else if (connected && disconnected)
		{
			// if we're connected to a socket and the socket is closed
			connected = false;
			// remember that we're not connected to a socket anymore

			InvokeEvent (SOCKET_KEY.DISCONNECTED, null);
		}
	}

}

/// <summary>
/// Being a concrete non-generic subclass lets one event type per key carry any payload object.
/// </summary>
[Serializable]
public class SocketEvent : UnityEvent<object>
{

}
