/*
 * Persistent singleton whose Start launches an asynchronous Firebase dependency check and,
 * meanwhile, initializes Easy Mobile if its runtime isn't up yet. The check's continuation sets
 * firebaseInitialized only when dependencies are available.
 */
using UnityEngine;
using Firebase;
using EasyMobile;

public class InitFirebase : PersistentSingleton<InitFirebase>
{
    [System.NonSerialized]
    public bool firebaseInitialized = false;

    private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;


    // Use this for initialization
    void Start()
    {
        // The flag stays false until the continuation runs, so it can read false right after
        // Start, and a failed check leaves it false.
        firebaseInitialized = false;
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available)
            {
                InitializeFirebase();
            }
            else
            {
                Debug.LogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
            }
        });
        if (!RuntimeManager.IsInitialized())
        {
            Debug.Log("Init Easy Mobile");
            RuntimeManager.Init();
        }
        Debug.Log("Init Fabric Runtime");
    }

    private void InitializeFirebase()
    {

        firebaseInitialized = true;
        Debug.Log("Init Firebase Done");
    }
}
