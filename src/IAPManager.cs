/*
 * Maps a purchased product ID back to a unit in listIAP. Start links each unit to this manager and
 * hooks callbackIAP; the first unit whose names match raises BuySuccessfull with its index, then
 * gets BuySuccess.
 */
#region Auto Add Component

using System;
using System.Collections.Generic;

#endregion

using UnityEngine;
using UnityEngine.Events;

public class IAPManager : MonoBehaviour
{
    public UnityAction<string> callbackIAP;

    public Action<int> BuySuccessfull;

    public List<IAPUnit> listIAP = new List<IAPUnit>();

    public void Start()
    {
        for (int i = 0; i < listIAP.Count; i++)
        {
            listIAP[i].manager = this;
        }

        callbackIAP += OnPurchaseSuccess;
    }

    public void OnDestroy()
    {
        callbackIAP -= OnPurchaseSuccess;
    }

    void OnPurchaseSuccess(string productID)
    {
        PurchaseProduct(productID);
    }

    void PurchaseProduct(string productID)
    {
        for (int i = 0; i < listIAP.Count; i++)
        {
            IAPUnit source = listIAP[i];
            // Substring match on either package name; the first unit in list order wins.
            if (productID.Contains(source.namePackage) || productID.Contains(source.namePackageSaleOff))
            {
                BuySuccessfull?.Invoke(i);
                source.BuySuccess();
                break;
            }
        }
    }
}
