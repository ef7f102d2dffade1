// Stands in for the Facebook sign-in service, which is not rebuilt: a plain stand-in with no network that answers
// each request through its callback on the next frame, as the service does.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Facebook : MonoBehaviour
{
    /// <summary>What the user answers in the next log-in dialog: accept (true) or cancel.</summary>
    public static bool UserAccepts = true;

    public static bool IsLoggedIn { get; private set; }

    static Facebook service;
    static Queue<Action> answers = new Queue<Action>();

    public static void Init(Action onInit) { Answer(onInit); }

    /// <summary>Asks only when no session is open; answers true when the user is logged in.</summary>
    public static void LogIn(Action<bool> onAnswer)
    {
        Debug.Log("Facebook: log in" + (IsLoggedIn ? "" : UserAccepts ? ", user accepts" : ", user cancels"));
        Answer(delegate { IsLoggedIn = IsLoggedIn || UserAccepts; onAnswer(IsLoggedIn); });
    }

    public static void LogOut()
    {
        Debug.Log("Facebook: log out");
        IsLoggedIn = false;
    }

    /// <summary>Answers true when the photo is posted, which needs a session.</summary>
    public static void UploadPhoto(byte[] png, Action<bool> onDone)
    {
        Debug.Log("Facebook: upload photo, " + png.Length + " bytes" + (IsLoggedIn ? "" : ", not logged in"));
        Answer(delegate { onDone(IsLoggedIn); });
    }

    static void Answer(Action answer)
    {
        if (service == null)
        {
            answers.Clear();
            service = new GameObject("Facebook").AddComponent<Facebook>();
            DontDestroyOnLoad(service.gameObject);
        }
        answers.Enqueue(answer);
    }

    void Update()
    {
        for (int n = answers.Count; n > 0; n--) answers.Dequeue()();
    }
}
