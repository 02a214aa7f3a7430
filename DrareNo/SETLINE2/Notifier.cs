/*
 * Plays an alert sound on a low-priority background thread while any notification is active. Add
 * registers a notification with the thread that added it, Acknowledge moves it to an acknowledged
 * list, and Remove forgets it entirely; these and the loop share one lock. Initialize must run
 * first, since it creates the sound player and starts the loop, and Stop ends the loop and
 * releases the sound.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DrareNo.SETLINE2;
using System.Threading;
using System.Media;
using System.IO;
using System.Collections;

namespace DrareNo.SETLINE2 {
  public static class Notifier {

    /// <summary>
    /// Simple message sent to the user to alert him of a particular situation.
    /// </summary>
    public class Notification {
      readonly string title;
      readonly string details;

      public Notification(string title) : this(title, null) { }

      public Notification(string title, string details) {
        this.title = title;
        this.details = details;
      }

      public string Title {
        get { return this.title; }
      }
      public string Details {
        get { return this.details; }
      }
    }

    #region Variables

    static Thread checkNotificationsThread;

    static bool isRunning = false;

    static SoundPlayer soundPlayer;

    /// <summary>
    /// Maps each active Notification to the thread that added it; keys compare by reference, as
    /// Notification does not override equality.
    /// </summary>
    static Hashtable activeNotifications = new Hashtable();

    static List<Notification> acknowledgedNotifications = new List<Notification>();

    static readonly object _lock_ = new object();

    #endregion

    /// <summary>
    /// Thread entry point.
    /// </summary>
    static void CheckNotificationsThreadBody() {
      // Each pass drops notifications whose adding thread has ended, then plays the sound and
      // sleeps 8000 ms if any remain, or sleeps 500 ms if none do; e.g. two live entries give one
      // Play followed by an 8-second wait.
      while (isRunning) {
        int total = 0;
        lock (Notifier._lock_) {
          // Dead entries are gathered first and removed afterwards because the Hashtable cannot
          // change while its keys are enumerated.
          List<Notification> idle = new List<Notification>();
          foreach (Notification k in activeNotifications.Keys) {
            Thread t = (Thread)activeNotifications[k];
            if (!t.IsAlive)
              idle.Add(k);
          }

          foreach (Notification n in idle)
            activeNotifications.Remove(n);

          total = activeNotifications.Count;
        }

        if (total > 0) {
          soundPlayer.Play();
          Thread.Sleep(8000);
        }
        else {
          Thread.Sleep(500);
        }
      }
    }

    /// <summary>
    /// The main application frame.
    /// </summary>
    static Form parentForm = null;

    /// <summary>
    /// Starts the thread that plays a sound while notifications are active.
    /// </summary>
    /// <param name="appForm">The main application frame</param>
    public static void Initialize(Form appForm) {
      // A second call while running is ignored, so the first form and sound stay in effect.
      if (!isRunning) {
        parentForm = appForm;
        Stream stream;
        // A sound name from the registry is looked up among the resources; an empty value or a
        // failing lookup falls back to the built-in notify sound.
        string soundFile = RegistryToolkit.ReadValue(RegistryToolkit.KEY_NOTIFIER_SOUND) as string;
        try {
          if (!String.IsNullOrEmpty(soundFile)) {
            stream = SL2_ITF.Resources.ResourceManager.GetStream(soundFile);
          }
          else
            stream = SL2_ITF.Resources.notify;
        }
        catch {
          stream = SL2_ITF.Resources.notify;
        }
        soundPlayer = new SoundPlayer(stream);
        checkNotificationsThread = new Thread(CheckNotificationsThreadBody);
        checkNotificationsThread.Priority = ThreadPriority.Lowest;
        checkNotificationsThread.IsBackground = true;
        checkNotificationsThread.Name = "CheckNotifications";
        isRunning = true;
        checkNotificationsThread.Start();
      }
    }

    static void notifyIcon_BalloonTipClicked(object sender, EventArgs e) {
      parentForm.WindowState = FormWindowState.Maximized;
      parentForm.BringToFront();
    }

    /// <summary>
    /// Adds a notification to the queue.
    /// </summary>
    public static void Add(Notification n) {
      lock (Notifier._lock_) {
        if (acknowledgedNotifications.Contains(n))
          acknowledgedNotifications.Remove(n);

        if (!activeNotifications.Contains(n)) {
          // Re-adding an active notification keeps its original thread; adding an acknowledged one
          // makes it active again.
          activeNotifications[n] = Thread.CurrentThread;
        }
      }
    }

    /// <summary>
    /// Remove the notification from the list of active notifications.
    /// </summary>
    public static void Acknowledge(Notification n) {
      lock (Notifier._lock_) {
        if (activeNotifications.Contains(n))
          activeNotifications.Remove(n);

        if (!acknowledgedNotifications.Contains(n))
          acknowledgedNotifications.Add(n);
      }
    }

    /// <summary>
    /// Remove the notification from the list of known notifications.
    /// </summary>
    public static void Remove(Notification n) {
      lock (Notifier._lock_) {
        if (activeNotifications.Contains(n))
          activeNotifications.Remove(n);

        if (acknowledgedNotifications.Contains(n))
          acknowledgedNotifications.Remove(n);
      }
    }

    public static void Stop() {
      // The loop notices the cleared flag only after its current sleep, up to 8 seconds later.
      isRunning = false;
      activeNotifications.Clear();
      soundPlayer.Stream.Dispose();
      soundPlayer.Dispose();
    }
  }
}
