/*
 * Serializable response for creating an offer wall: a status, code and message envelope wrapping
 * one data record.
 */
using System;

[Serializable]
public class CreateOfferWallSuccess
{
    public string status;
    public int code;
    public string message;
    public DataCreateOfferWallSuccess data;
}

[Serializable]
public class DataCreateOfferWallSuccess
{
    public string id;
    public string deviceId;
    public string gamePackage;
    public string sourceInstalled;
    /// <summary>
    /// Item numbers, kept as separate finished and claimed arrays.
    /// </summary>
    public int[] itemsFinished;
    public int[] itemsClaimed;
}
