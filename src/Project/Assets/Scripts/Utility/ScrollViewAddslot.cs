/*
 * Declares four callback delegate types, each taking a slot object and its matching data record:
 * equipment, friend, gift box and friend request.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public delegate void ScrollEquipCallback(EQSlot eqSlot, EquipmentsServerData eqData);

public delegate void ScrollFriendCallback(FriendSlot friendSlot, FriendData friendData);

public delegate void ScrollGiftBoxCallback(GiftBoxSlot giftBoxSlot, GiftData giftData);

public delegate void ScrollRequestCallback(FriendSlot friendSlot, FriendRequestData friendRequestData);
