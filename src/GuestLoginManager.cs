/*
 * Limits guest play to five games within a rolling 24-hour window by keeping a queue of UTC play
 * times, saved as JSON in a file named "guest" under the data path. The private constructor loads
 * that file once, on first access to Instance. Every read of CurrentCount or RemainCount first
 * drops times older than a day from the head of the queue. PlayGame refuses when no plays remain;
 * otherwise it records the current time, rewrites the file and returns a random game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MiniJSON;
using System.IO;

public class GuestLoginManager
{
    private static GuestLoginManager m_instance = null;

    public string json_time = "time";

    public const int guestlogin_play_count = 5;

    public const int oneday_second = 24 * 60 * 60;

    /// <summary>
    /// Play times in seconds, oldest first as enqueued; UpdateTimeQueue relies on this order
    /// because it only trims from the front.
    /// </summary>
    Queue<int> m_qPlayTime = new Queue<int>();

    private GuestLoginManager()
    {
        Load();
    }

    //Singleton GuestLoginManager instance
    public static GuestLoginManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GuestLoginManager();
            }
            return m_instance;
        }
    }

    public CommonDefine.Game PlayGame()
    {
        // RemainCount trims expired entries first, so a slot frees up 24 hours after the play that
        // used it.
        if (RemainCount == 0)
        {
            return CommonDefine.Game.None;
        }

        int time = Utility.CurrentUtcTime();

        m_qPlayTime.Enqueue(time);
        Save();

        return MakeNextGame();
    }

    void Load()
    {
        m_qPlayTime.Clear();

        string path = GetGuestLoginFilePath();

        if (File.Exists(path))
        {
            byte[] buffer = File.ReadAllBytes(path);
            string content = Utility.ToString(buffer);

            if (!string.IsNullOrEmpty(content))
            {
                LoadJson(content);
            }
        }
    }

    /// <summary>
    /// Expects a top-level JSON object whose "time" entry is a list of integers; if the key is
    /// absent the queue stays empty.
    /// </summary>
    void LoadJson(string json)
    {
        Dictionary<string, object> data = (Dictionary<string, object>)Json.Deserialize(json);

        if (data.ContainsKey(json_time))
        {
            List<object> timeList = (List<object>)data[json_time];

            foreach (object elem in timeList)
            {
                int postTime = Convert.ToInt32(elem);
                m_qPlayTime.Enqueue(postTime);
            }
        }

        UpdateTimeQueue();
    }

    void Save()
    {
        // Trimming before writing keeps expired times out of the file.
        UpdateTimeQueue();

        string path = GetGuestLoginFilePath();

        byte[] bytes = Utility.ToByteArray(MakeJson());
        // FileMode.Create truncates an existing file, so each save rewrites the whole queue.
        FileStream aFile = new FileStream(path, FileMode.Create);

        if (aFile != null)
        {
            aFile.Write(bytes, 0, bytes.Length);
            aFile.Close();
        }
    }

    string MakeJson()
    {
        var data = new Dictionary<string, object>();

        // Copies the queue head first, so the next load re-enqueues the times in the same order.
        List<int> tempList = new List<int>(m_qPlayTime);

        data.Add(json_time, tempList);

        return Json.Serialize(data);
    }

    string GetGuestLoginFilePath()
    {
        string file = GetGuestLoginFileName();

        return Path.Combine(CommonDefine.DataPath(), file);
    }

    string GetGuestLoginFileName()
    {
        return "guest";
    }

    void UpdateTimeQueue()
    {
        int currentTime = Utility.CurrentUtcTime();

        while (true)
        {
            if (m_qPlayTime.Count == 0)
            {
                break;
            }

            int time = m_qPlayTime.Peek();

            // Example: an entry at 1000 with current time 87400 gives 1000 + 86400 = 87400, which
            // is not greater, so it is dropped; at 87399 it would stay. The loop stops at the
            // first entry still inside the window.
            if (time + oneday_second > currentTime)
            {
                break;
            }
            else
            {
                m_qPlayTime.Dequeue();
            }
        }
    }

    CommonDefine.Game MakeNextGame()
    {
        CommonDefine.Game[] playGameList =
    {
        CommonDefine.Game.Baseball, CommonDefine.Game.Soccer, CommonDefine.Game.ClayShooting, 
        CommonDefine.Game.Bowling, CommonDefine.Game.Basketball, CommonDefine.Game.Tennis,
        CommonDefine.Game.Dart, CommonDefine.Game.Golf
    };

        // The integer Random.Range excludes its upper bound, so each of the eight games is equally
        // likely.
        return playGameList[UnityEngine.Random.Range(0, playGameList.Length)];
    }

    public int CurrentCount
    {
        get
        {
            UpdateTimeQueue();

            return m_qPlayTime.Count;
        }
    }

    public int RemainCount
    {
        get
        {
            // Example: three plays within the last day leave 5 - 3 = 2.
            return (guestlogin_play_count - CurrentCount);
        }
    }
}
