// Stand-in for the other app store's billing event manager (not used by this build): the events the game listens to, never raised.
using UnityEngine;
using System;
using System.Collections.Generic;

public class AmazonIAPManager : MonoBehaviour
{
#pragma warning disable 0067
	public static event Action<bool> onSdkAvailableEvent;
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
	public static event Action purchaseUpdatesRequestFailedEvent;
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action itemDataRequestFailedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;
#pragma warning restore 0067
}
