/*
 * Keeps user settings (music, effects, push, tilt, last login day and per-game tutorial counts) in
 * a singleton that loads a JSON file named "option" on first access. Each setter updates its field
 * and rewrites the whole file; the music and effect setters also switch AudioManager. Any missing
 * key falls back to a default. When the file is missing, defaults are set but nothing is written
 * until a setter or IsTodayFirstLogin saves.
 */
using UnityEngine;
using System;
using MiniJSON;
using System.IO;
using System.Collections.Generic;

public class OptionManager
{
    private const string json_bgm = "bgm";
    private const string json_effect = "effect";
    private const string json_push = "push";
    private const string json_tilt = "tilt";
    private const string json_day = "day";
    private const string json_tutorial = "tutorial";

    /// <summary>
    /// Saved as its int value under "tilt".
    /// </summary>
    public enum OptionTiltType : int
    {
        Low = 0,
        High
    }

    /// <summary>
    /// Not saved, so it starts as false on every run.
    /// </summary>
    private bool m_isShowCoupon;
    private bool m_isBgm;
    private bool m_isEffect;
    private bool m_isPush;
    private OptionTiltType m_tiltType = OptionTiltType.High;
    private int m_day;
    private static OptionManager m_instance = null;
    /// <summary>
    /// Holds twenty entries after Load, indexed by the int value of the game enum; a game value of
    /// 20 or more would be out of range.
    /// </summary>
    private List<int> m_vTutorialPlayCount = new List<int>();

    private OptionManager()
    {
        Load();
    }

    //Singleton OptionManager instance
    public static OptionManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new OptionManager();
            }
            return m_instance;
        }
    }

    public bool IsShowCoupon
    {
        get { return m_isShowCoupon; }
        set { m_isShowCoupon = value; }
    }

    public bool IsBgm
    {
        get { return m_isBgm; }
    }

    public bool IsEffect
    {
        get { return m_isEffect; }
    }

    public bool IsPush
    {
        get { return m_isPush; }
    }

    public OptionTiltType TiltType
    {
        get { return m_tiltType; }
    }

    public void SetBgm(bool isOn)
    {
        AudioManager.Instance.BGAOnOff(isOn);

        m_isBgm = isOn;

        Save();
    }

    public void SetEffect(bool isOn)
    {
        AudioManager.Instance.EffectOnOff(isOn);
        m_isEffect = isOn;

        Save();
    }

    public void SetPush(bool isOn)
    {
        m_isPush = isOn;

        Save();
    }

    public void SetTilt(OptionTiltType type)
    {
        m_tiltType = type;

        Save();
    }

    public void PlayTutorial(CommonDefine.Game game)
    {
        // Increments in place; the assignment writes the same incremented value back.
        m_vTutorialPlayCount[(int)game] = ++m_vTutorialPlayCount[(int)game];

        Save();
    }

    public int GetPlayTutorialCount(CommonDefine.Game game)
    {
        return m_vTutorialPlayCount[(int)game];
    }

    public bool IsPlayTutorial(CommonDefine.Game game)
    {
        // True while the game's count is below the tutorial threshold.
        return m_vTutorialPlayCount[(int)game] < CommonDefine.tutorial_play_count;
    }

    public bool IsTodayFirstLogin()
    {
        // Only the day of the month is compared. Example: stored 12 and today the 12th returns
        // false; today the 13th stores 13, saves and returns true.
        int today = System.DateTime.Today.Day;

        if (today != m_day)
        {
            m_day = today;
            Save();
            return true;
        }

        return false;
    }

    void Load()
    {
        string path = GetOptionFilePath();
        if (File.Exists(path))
        {
            byte[] buffer = File.ReadAllBytes(path);
            string content = Utility.ToString(buffer);

            if (!string.IsNullOrEmpty(content))
            {
                LoadJson(content);
            }
            else
            {
                // An empty file is treated as an empty object, so every setting takes its default.
                LoadJson("{}");
            }
        }
        else
        {
            m_isBgm = true;
            m_isEffect = true;
            m_isPush = true;
            m_tiltType = OptionManager.OptionTiltType.High;
            // On first run today counts as already seen, so IsTodayFirstLogin returns false until
            // the day changes.
            m_day = System.DateTime.Today.Day;

            for(int i=0;i<20;i++)
                m_vTutorialPlayCount.Add(0);
        }
    }

    void LoadJson(string json)
    {
        Dictionary<string, object> data = (Dictionary<string, object>)Json.Deserialize(json);

        if (data.ContainsKey(json_bgm))
        {
            m_isBgm = Convert.ToBoolean(data[json_bgm]);
        }
        else
        {
            m_isBgm = true;
        }

        if (data.ContainsKey(json_effect))
        {
            m_isEffect = Convert.ToBoolean(data[json_effect]);
        }
        else
        {
            m_isEffect = true;
        }

        if (data.ContainsKey(json_push))
        {
            m_isPush = Convert.ToBoolean(data[json_push]);
        }
        else
        {
            m_isPush = true;
        }

        if (data.ContainsKey(json_tilt))
        {
			// There is no range check, so a stored value other than 0 or 1 becomes an enum value
			// with no name.
			m_tiltType = (OptionTiltType)Convert.ToInt32(data[json_tilt]);
        }
        else
        {
			m_tiltType = OptionTiltType.High;
        }

        if (data.ContainsKey(json_day))
        {
            m_day = Convert.ToInt32(data[json_day]);
        }
        else
        {
            m_day = System.DateTime.Today.Day;
        }

        if (data.ContainsKey(json_tutorial))
        {
            List<object> tutorial = (List<object>)data[json_tutorial];

            int count = tutorial.Count;
            // The stored list is cut or padded with zeros to twenty entries. Example: three stored
            // values are followed by 17 zeros.
            for (int i = 0; i < 20; i++)
            {
                if (i < count)
                {
                    // Load appends to the list and runs only from the constructor, so the list
                    // starts empty.
                    m_vTutorialPlayCount.Add(Convert.ToInt32(tutorial[i]));
                }
                else
                {
                    m_vTutorialPlayCount.Add(0);
                }
            }
        }
        else
        {
            for (int i = 0; i < 20; i++)
            {
                m_vTutorialPlayCount.Add(0);
            }
        }
    }

    void Save()
    {
        string path = GetOptionFilePath();

        byte[] bytes = Utility.ToByteArray(MakeJson());
        // FileMode.Create truncates an existing file, so each save rewrites every setting.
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

        data.Add(json_bgm, m_isBgm);
        data.Add(json_effect, m_isEffect);
        data.Add(json_push, m_isPush);
        data.Add(json_tilt, (int)m_tiltType);
        data.Add(json_day, m_day);
        // The list is written as a JSON array, which LoadJson reads back under the same key.
        data.Add(json_tutorial, m_vTutorialPlayCount);

        return Json.Serialize(data);
    }

    string GetOptionFilePath()
    {
        string file = GetOptionFileName();

        return Path.Combine(CommonDefine.DataPath(), file);
    }

    string GetOptionFileName()
    {
        return "option";
    }
}
