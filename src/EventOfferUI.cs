/*
 * Runs a timed event offer panel that hides itself when its countdown ends or when the event is
 * not initialized. Awake computes the remaining time through Helper. OnEnable subscribes to the
 * IAPTimeManager timeout once, then starts the countdown three frames later. DeActiveTimer turns
 * this off for good.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;
using I2.Loc;

public class EventOfferUI : MonoBehaviour
{
    public IAPComponent iapComponent;

    private IAPTimeManager _timer;

    /// <summary>
    /// _subCount is 0 or 1 and stops the TimedOut handler being added more than once across
    /// repeated enables.
    /// </summary>
    private int _subCount;
    private int _timing;
    private bool _disableTimer;

    private void Awake()
    {
        if (_timer == null)
        {
            _timer = GetComponent<IAPTimeManager>();
        }

        // Returning here leaves _timing at 0, so every later enable hides the panel again.
        if (!EventInit.IsInitialized)
        {
            DeActiveOffer();
            return;
        }

        _timing = Helper.CalculateTimeUntilTheDay(DayOfWeek.Sunday, 23, 59);
    }
    
    
    void OnEnable()
    {
        if (_disableTimer)
        {
            return;
        }

        if (_timing > 0)
        {
            if (_subCount == 0)
            {
                _timer.TimedOut += DeActiveOffer;
                _subCount++;
            }

            StartCoroutine(WaitTime());
        }
        else
        {
            DeActiveOffer();
        }
    }

    void OnDestroy()
    {
        if (_subCount == 1)
        {
            _timer.TimedOut -= DeActiveOffer;
            _subCount--;
        }
    }

    /// <summary>
    /// Waits three end-of-frame points before passing _timing on to the timer.
    /// </summary>
    IEnumerator WaitTime()
    {
        int loop = 0;
        while (loop<3)
        {
            yield return new WaitForEndOfFrame();
            loop++;
        }
        OnOffer(_timing);
    }

    private void OnOffer(int time)
    {
        _timer.SetMaxTimeExtend(time);
        _timer.InitOfferTime();
    }

    private void DeActiveOffer()
    {
        if (gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
    }

    public void DeActiveTimer()
    {
        // Once set, OnEnable returns early, so the countdown never restarts on this instance.
        _disableTimer = true;
        if (_subCount == 1)
        {
            _timer.TimedOut -= DeActiveOffer;
            _subCount--;
        }

        if (_timer == null)
        {
            _timer = GetComponent<IAPTimeManager>();
        }

        _timer.DeActiveTime();
    }

    public void Close()
    {
        SoundBase.instance.ClickActionSound();
        ZUIManager.Instance.Back();
        iapComponent.OpenNotesExtend();
    }

    public void PlaySoundClick()
    {
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
    }
}
