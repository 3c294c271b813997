/*
 * Makes a UI Button buy productId. While enabled, it listens to the IAPManager's purchase events
 * and only logs the outcome.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class IAPController : MonoBehaviour {

    Button componentButton;

    public string productId;

    void Start () {
        componentButton = GetComponent<Button>();

        componentButton.onClick.AddListener(() => {
            Purchase(productId);
        });
	}

    void Update () {

	}

    public void Purchase(string name){
        Debug.Log(name);

        SIS.IAPManager.PurchaseProduct(name);
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable stops the static events from calling a
    /// disabled or destroyed component.
    /// </summary>
    void OnEnable ()
    {
        SIS.IAPManager.purchaseSucceededEvent += PurchaseSuccess;
        SIS.IAPManager.purchaseFailedEvent += PurchaseFailed;
    }

    void OnDisable ()
    {
        SIS.IAPManager.purchaseSucceededEvent -= PurchaseSuccess;
        SIS.IAPManager.purchaseFailedEvent -= PurchaseFailed;
    }

    public void PurchaseFailed (string error)
    {
        print("ads hasn't removed");
    }

    public void PurchaseSuccess (string id)
    {

        // Any product id that contains no_ads counts as the ad-removal purchase.
        if (id.Contains("no_ads"))
        {
            print("ads removed");
        }

    }
}
