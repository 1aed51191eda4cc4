/*
 * Singleton that drives a PlayableDirector. At Start it subscribes to global key presses, spawns a
 * notepad and, after a coroutine yield, begins the Main timeline at StartTime and minimizes all
 * windows. Number keys 1–4 and 6 jump to fixed times in Main, clearing the notepad first; 5 starts
 * the intermission into Beach. Space toggles pause, and FirstPause holds the timeline while an
 * audio clip plays. Outside the editor the director plays at once; in the editor it waits for
 * Space.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using System.Windows.Forms;
using Application = UnityEngine.Application;

public class TimelineControl : MonoSingleton<TimelineControl>
{
    public float StartDelay = 4;
    public float IntermissionLength = 60;

    PlayableDirector director;
    bool playing;
    public TimelineAsset Intro;
    public TimelineAsset Main;
    public TimelineAsset Beach;

    public float StartTime;

    public AudioClip pauseOneClip;

    public AudioSource audioSource;

    public Camera mainCam;

    private const int WM_COMMAND = 0x111;
    private const int MIN_ALL = 419;
    private const int MIN_ALL_UNDO = 416;


    [DllImport("user32.dll", SetLastError = true)]
    static extern System.IntPtr FindWindow(string lpClassName, string lpWindowName);

    [DllImport("user32.dll", SetLastError = true)]
    static extern System.IntPtr SendMessage(System.IntPtr hWnd, int Msg, System.IntPtr wParam, System.IntPtr lParam);

    public void MinimizeAll()
    {
        if (!Application.isEditor)
        {
            // Finds the taskbar window by its class name and sends it WM_COMMAND with MIN_ALL.
            // This is skipped in the editor.
            SendMessage(FindWindow("Shell_TrayWnd", null), WM_COMMAND, (System.IntPtr)MIN_ALL, System.IntPtr.Zero);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        GlobalInput.OnKeyPress += OnGlobalKeyPress;
        FindObjectOfType<NotepadControl>().SpawnNotepad();

        director = GetComponent<PlayableDirector>();
        StartCoroutine(WaitToStart());
        
    }

    void OnDestroy()
    {
        // GlobalInput.OnKeyPress is static, so the handler is removed to stop calls into a
        // destroyed object.
        GlobalInput.OnKeyPress -= OnGlobalKeyPress;
    }

    IEnumerator WaitToStart()
    {
        // Both branches wait zero seconds, so Begin runs after Start has returned, not inside it.
        yield return new WaitForSeconds(Application.isEditor ? 0 : 0);

        Begin();
    }

    private void Begin()
    {
        director.time = StartTime;
        director.playableAsset = Main;
        MinimizeAll();
        // In the editor the director is positioned but not played; Space starts it.
        if (!Application.isEditor)
        {
            director.Play();
        }
        LifetimeManager.instance.KillIntro();
    }

    void OnGlobalKeyPress(Keys k)
    {
        // Keys come from System.Windows.Forms through the global hook, so D1 is the top-row 1 key
        // and presses count even when this window is not focused.
        if(k == Keys.D1)
        {
            director.playableAsset = Main;
            director.Play();
            FindObjectOfType<NotepadControl>().ClearLines();
            director.time = 124;
        }

        if (k == Keys.D2)
        {
            director.playableAsset = Main;
            director.Play();
            FindObjectOfType<NotepadControl>().ClearLines();
            director.time = 205;
        }

        if (k == Keys.D3)
        {
            director.playableAsset = Main;
            director.Play();
            FindObjectOfType<NotepadControl>().ClearLines();
            director.time = 250;
        }

        if (k == Keys.D4)
        {
            director.playableAsset = Main;
            director.Play();
            FindObjectOfType<NotepadControl>().ClearLines();
            director.time = 319;
        }

        if (k == Keys.D5)
        {
            ActTwo();
        }

        if (k == Keys.D6)
        {
            director.playableAsset = Main;
            director.Play();
            FindObjectOfType<NotepadControl>().ClearLines();
            director.time = 78;
        }

    }

    //Actually start
    IEnumerator Sequence()
    {
        yield return new WaitForSeconds(Application.isEditor ? 2 : 5);

        director.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // The director's real state is read rather than the stored flag, so pauses made
            // elsewhere are respected.
            playing = director.state == PlayState.Playing;
            if (playing)
            {
                playing = false;
                director.Pause();
            }
            else
            {
                playing = true;
                director.Play();
            }
        }
    }

    public void ActTwo()
    {
        Debug.Log("Starting Act Two");
        StartCoroutine(Intermission());
    }

    IEnumerator Intermission()
    {
        // Beach is set to start from time 0. It plays after IntermissionLength seconds, or at once
        // in the editor.
        mainCam.backgroundColor = Color.clear;
        director.Pause();
        director.time = 0;
        director.playableAsset = Beach;
        yield return new WaitForSeconds(Application.isEditor ? 0 : IntermissionLength);

        director.Play();

    }

    public void FirstPause()
    {
        StartCoroutine(PauseOne());
    }

    IEnumerator PauseOne()
    {
        director.Pause();
        audioSource.clip = pauseOneClip;
        audioSource.loop = false;

        audioSource.Play();
        // The timeline resumes once the clip's length has elapsed; the clip does not loop.
        yield return new WaitForSeconds(audioSource.clip.length);
        director.Resume();
    }

    public void NextTimeline()
    {
        // Restarts Main from StartTime, the same point Begin uses.
        director.time = StartTime;
        director.playableAsset = Main;
        director.Play();
    }
}
