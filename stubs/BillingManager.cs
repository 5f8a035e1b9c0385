// Stand-in for the billing plug-in, which cannot be had here: there is no store, so every purchase
// answers unpaid and nothing changes.
using UnityEngine;

public class BillingManager
{
	public static readonly BillingManager Instance = new BillingManager();

	public void Purchase(string productId)
	{
		Debug.Log("billing: the purchase of '" + productId + "' was not completed");
	}
}
