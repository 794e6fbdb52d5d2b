/*
 * Each frame it tracks whole seconds since the game started, and each GUI pass it works out a
 * countdown from eventTime, held at zero or above, and draws the local date and time near the
 * upper right.
 */
using UnityEngine;
using System;

public class ScreenUIText: MonoBehaviour
{
    public int eventTime = 60;
    int realTimer;
    int count;

    float _width, _height;
    void Start()
    {
        _width = Screen.width;
        _height = Screen.height;
                
    }
    void Update()
    {               
        // Truncation gives whole seconds, so with eventTime 60 and Time.time 12.7 the countdown is
        // 48.
        realTimer = (int)Time.time;                
    }

    void OnGUI()
    {       
        count = eventTime - realTimer;
        if (count <= 0)
        {
            count = 0;
        }       
        // Uses the screen size cached in Start, so a later resize leaves the box where it was.
        GUI.Box(new Rect(_width * 0.82f, _height * 0.22f,150,20), DateTime.Now.ToString("yyyy-MM-dd HH:mm"));

        DateTime subtractFrom = DateTime.Now;
        DateTime subtractBy = new DateTime(2014, 1, 6,12,58,00);
        string sup = DateTime.Now.ToString("mm:ss");

        TimeSpan diff1 = subtractFrom.Subtract(subtractBy);
    }

}
