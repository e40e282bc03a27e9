// Stand-ins for the Stan's Assets plug-ins (UM_*, AN_*, ISN_*, SA_Singleton, Android*, IOS*,
// MobileNativeMessage). Billing always answers unpaid; a share writes its picture and text into
// <data>/outbox and takes the app's focus for a frame; the package check answers from
// UNITY_PACKAGES. Each prints a [name] line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;
	public static T instance
	{
		get
		{
			if (_instance == null) _instance = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
			return _instance;
		}
	}
}

public abstract class ISN_Singleton<T> : SA_Singleton<T> where T : MonoBehaviour { }

public class UM_PurchaseResult { public bool isSuccess; }
public class UM_BillingConnectionResult { public bool isSuccess; }

public class ISN_Result
{
	public ISN_Result(bool succeeded) { IsSucceeded = succeeded; }
	public bool IsSucceeded { get; private set; }
	public bool IsFailed { get { return !IsSucceeded; } }
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
	public static event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;
	public static event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction;

	public void Init()
	{
		Debug.Log("[Billing] connected");
		if (Application.platform == RuntimePlatform.IPhonePlayer) ISN_Singleton<IOSInAppPurchaseManager>.instance.LoadStore();
		OnBillingConnectFinishedAction?.Invoke(new UM_BillingConnectionResult { isSuccess = true });
	}

	public bool IsProductPurchased(string id)
	{
		Debug.Log("[Billing] " + id + " not purchased");
		return false;
	}

	public void Purchase(string id)
	{
		Debug.Log("[Billing] purchase " + id + ": not paid");
		OnPurchaseFlowFinishedAction?.Invoke(new UM_PurchaseResult { isSuccess = false });
	}
}

public class GoogleProductTemplate { public string SKU, price; }

public class AndroidInventory
{
	/// <summary>
	/// In this stub every SKU, known or not, gets the same fixed price. The plug-in gives the
	/// details the store returned.
	/// </summary>
	public GoogleProductTemplate GetProductDetails(string sku) { return new GoogleProductTemplate { SKU = sku, price = "$1.99" }; }
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	public AndroidInventory inventory = new AndroidInventory();
}

public class IOSProductTemplate { public string Id, LocalizedPrice; }

public class IOSInAppPurchaseManager : ISN_Singleton<IOSInAppPurchaseManager>
{
	public static event Action<ISN_Result> OnStoreKitInitComplete, OnRestoreComplete;
	public List<IOSProductTemplate> products = new List<IOSProductTemplate>();

	public void LoadStore()
	{
		products = new List<IOSProductTemplate> { new IOSProductTemplate { Id = "noads", LocalizedPrice = "$1.99" } };
		PlayerLoop.NextFrame(() => { Debug.Log("[StoreKit] store started"); OnStoreKitInitComplete?.Invoke(new ISN_Result(true)); });
	}

	public void restorePurchases()
	{
		Debug.Log("[StoreKit] restore purchases");
		PlayerLoop.NextFrame(() => { Debug.Log("[StoreKit] nothing to restore"); OnRestoreComplete?.Invoke(new ISN_Result(false)); });
	}
}

public class MobileNativeMessage
{
	public MobileNativeMessage(string title, string message) { Debug.Log("[MobileNativeMessage] " + title + ": " + message); }
}

public class AN_PackageCheckResult
{
	public readonly string packageName;
	public AN_PackageCheckResult(string packageName, bool installed) { this.packageName = packageName; IsSucceeded = installed; }
	public bool IsSucceeded { get; private set; }
	public bool IsFailed { get { return !IsSucceeded; } }
}

public class AndroidNativeUtility : SA_Singleton<AndroidNativeUtility>
{
	public static event Action<AN_PackageCheckResult> OnPackageCheckResult;

	public void CheckIsPackageInstalled(string packageName)
	{
		string installed = Environment.GetEnvironmentVariable("UNITY_PACKAGES") ?? "";
		bool found = installed.Split(',').Select(p => p.Trim()).Contains(packageName);
		Debug.Log("[AndroidNativeUtility] " + packageName + (found ? " installed" : " not installed"));
		OnPackageCheckResult?.Invoke(new AN_PackageCheckResult(packageName, found));
	}
}

public class UM_NotificationController : SA_Singleton<UM_NotificationController>
{
	int lastId;
	public void CancelAllLocalNotifications() { Debug.Log("[Notifications] all cancelled"); }
	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		lastId++;
		Debug.Log("[Notifications] #" + lastId + " in " + seconds + " s: " + title + ": " + message);
		return lastId;
	}
}

/// <summary>A share: the picture and the text go into &lt;data&gt;/outbox; the app loses the focus for a frame.</summary>
static class Outbox
{
	internal static void Write(string target, string title, string text, Texture2D picture)
	{
		string folder = Path.Combine(Application.persistentDataPath, "outbox");
		Directory.CreateDirectory(folder);
		string name = "share_" + (Directory.GetFiles(folder, "*.txt").Length + 1) + "_" + target;
		File.WriteAllText(Path.Combine(folder, name + ".txt"), (title == null ? "" : title + "\n") + text);
		if (picture != null) File.WriteAllBytes(Path.Combine(folder, name + ".png"), picture.EncodeToPNG());
		Debug.Log("[Share] " + target + ": outbox/" + name + (picture != null ? ".png" : ".txt"));
		// the share app takes the focus and hands it back when the user returns
		PlayerLoop.Broadcast("OnApplicationFocus", false);
		PlayerLoop.NextFrame(() => PlayerLoop.Broadcast("OnApplicationFocus", true));
	}
}

public static class UM_ShareUtility
{
	public static void ShareMedia(string title, string text, Texture2D picture) { Outbox.Write("all", title, text, picture); }
	public static void FacebookShare(string text, Texture2D picture = null) { Outbox.Write("facebook", null, text, picture); }
	public static void TwitterShare(string text, Texture2D picture = null) { Outbox.Write("twitter", null, text, picture); }
}

public static class AndroidSocialGate
{
	public static void StartShareIntent(string title, string text, Texture2D picture, string packageFilter)
	{
		Outbox.Write(packageFilter, title, text, picture);
	}
}
