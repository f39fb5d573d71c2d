/*
 * Holds state shared across the game as static fields: the sound level, the move locks, the
 * UI-under-pointer flag and a bounded log of panel moves. It also defines the serializable records
 * that DataManager and CompleteLog write to PlayerPrefs as JSON, so these field names make up the
 * saved format.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonData: MonoBehaviour
{
    public static int SoundLevel = 2;

    public static bool IsSoundStop;

    public static bool IsMoveLock = false;
    public static class MoveLock
    {
        public static int id;
        public static bool IsLock;
    }
    public static int IsMoveId;

    /// <summary>
    /// These field defaults act as fallbacks: DataManager copies them in before loading, and it
    /// puts them back in place of saved values that are out of range.
    /// </summary>
    [Serializable]
    public class UserEnvData
    {
        public int PanelSize = 4;
        public int PanelLayout = 0;
        public int PanelColor = 0;
        public bool IsDarkMode = false;
        public int SoundLevel = 2;
    }

    /// <summary>
    /// Elapsed time is stored as "mm:ss" text and the date as "yyyy.MM.dd" text, both formatted by
    /// CompleteLog.
    /// </summary>
    [Serializable]
    public class CompleteRecord
    {
        public int PanelSize;
        public int PanelLayout;
        public string CompDate;
        public int CompStep;
        public string ElapsedTime;
    }

    public class PanelStepRec
    {
        public Vector2Int point;
        public Vector2Int direction;
        public int count;
    }

    /// <summary>
    /// A capped list that keeps only the newest entries. With the default cap of 1024, adding the
    /// 1025th record drops the oldest, so index 0 always holds the oldest record still kept.
    /// </summary>
    public class FixedStepLog
    {
        readonly int _maxSize;
        readonly List<CommonData.PanelStepRec> _inner = new List<CommonData.PanelStepRec>();

        public FixedStepLog(int maxSize = 1024)
        {
            // A cap of zero or less becomes 1, so the log always keeps at least the latest entry.
            _maxSize = Math.Max(1, maxSize);
        }

        public void Add(CommonData.PanelStepRec item)
        {
            _inner.Add(item);
            if (_inner.Count > _maxSize)
            {
                _inner.RemoveAt(0); // 最古を破棄
            }
        }

        public void Clear() => _inner.Clear();
        public int Count => _inner.Count;
        public bool Any() => _inner.Count > 0;
        public CommonData.PanelStepRec this[int index] => _inner[index];
    }

    public static FixedStepLog PanelStepLog = new FixedStepLog();
    public static bool IsDispUI = false;
}
