/*
 * Stores every finished game as a record and shows, for one board size and layout, the five best
 * by time and then by step count. Every record is saved to PlayerPrefs as one JSON line each.
 * LoggingComplete creates the record, redraws the list through DispLogData and saves; DispRankin
 * then shows the new record's place if it made the list. Start copies the Inspector references
 * into static fields, and the display methods depend on that having run. LoadData appends to the
 * list rather than replacing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CompleteLog : MonoBehaviour
{
    /// <summary>
    /// Compared by reference in DispRankin, so only the object made by the latest LoggingComplete
    /// call can be found as a ranked entry.
    /// </summary>
    static CommonData.CompleteRecord recordLast = new CommonData.CompleteRecord();
    static string keyName = "PlayerData";
    static List<CommonData.CompleteRecord> CompleteRecords = new List<CommonData.CompleteRecord>();
    static List<CommonData.CompleteRecord> tmpBestLog = new List<CommonData.CompleteRecord>();

    public TextMeshProUGUI RankinText;
    public TextMeshProUGUI RecordText;
    public Image ImageBest;

    static TextMeshProUGUI rankinText;
    static TextMeshProUGUI recordText;
    static Image imageBest;

    void Start()
    {
        rankinText = RankinText;
        recordText = RecordText;
        imageBest = ImageBest;
    }

    internal static void LoggingComplete(int panelsize, int panellayout, float elapsed, int step)
    {
        recordLast = new CommonData.CompleteRecord()
        {
            PanelSize = panelsize,
            PanelLayout = panellayout,
            CompDate = System.DateTime.Today.ToString("yyyy.MM.dd"),
            ElapsedTime = GetStringElapsedTime(elapsed),
            CompStep = step
        };

        CompleteRecords.Add(recordLast);
        DispLogData(panelsize, panellayout);
        SaveData();
    }

    internal static void DispLogData(int panelsize, int panellayout)
    {
        List<CommonData.CompleteRecord> bestLog;

        // Ordering is done on the "mm:ss" text. The two-digit fields make text order follow time
        // order, so "01:05" comes before "10:00". Ties go to the record with fewer steps.
        bestLog = CompleteRecords
            .Where(x => x.PanelSize == panelsize)
            .Where(x => x.PanelLayout == panellayout)
            .OrderBy(x => x.ElapsedTime)
            .ThenBy(x => x.CompStep)
            .Take(5)
            .ToList();


        // Rebuilt here so it holds exactly the entries shown, which DispRankin searches
        // afterwards.
        tmpBestLog.Clear();
        StringBuilder sb = new StringBuilder();
        int i = 0;
        foreach (CommonData.CompleteRecord log in bestLog)
        {
            i++;
            sb.AppendLine(i.ToString() + "  " + log.ElapsedTime + "  " + log.CompStep.ToString().PadLeft(4) + "  " + log.CompDate);
            tmpBestLog.Add(log);
        }

        // The shown records are removed and then appended again, which moves them to the end of
        // the list without changing what it holds.
        foreach (CommonData.CompleteRecord log in bestLog)
        {
            CompleteRecords.Remove(log);
        }

        CompleteRecords.AddRange(tmpBestLog);

        recordText.text = sb.ToString();
    }


    internal static void DispRankin(bool IsDisp)
    {
        // IndexOf matches by reference, so a loaded record with equal fields never matches. Index
        // 0 becomes "Best 1 !!".
        int indx = tmpBestLog.IndexOf(recordLast);

        if (indx >= 0 & IsDisp)
        {
            rankinText.text = "Best " + (indx + 1).ToString() + " !!";
            Color32 col = imageBest.color;
            // Only the alpha channel changes: 255 shows the best badge and 0 hides it, and its
            // color is kept.
            imageBest.color = new Color32(col.r, col.g, col.b, 255);
        }
        else
        {
            rankinText.text = string.Empty;
            Color32 col = imageBest.color;
            imageBest.color = new Color32(col.r, col.g, col.b, 0);
        }
    }

    internal static void DeleteLog(int panelsize, int panellayout)
    {
        // Gathers every record for this size and layout, and only those, so it can be removed.
        // DispLogData clears and refills tmpBestLog afterwards.
        tmpBestLog.Clear();
        tmpBestLog.AddRange(CompleteRecords
        .Where(x => x.PanelSize == panelsize)
        .Where(x => x.PanelLayout == panellayout));

        foreach (CommonData.CompleteRecord c in tmpBestLog)
        {
            CompleteRecords.Remove(c);
        }

        // Saved before the redraw, so the stored data already lacks the deleted records when the
        // emptied list is shown.
        SaveData();

        DispLogData(panelsize, panellayout);
    }

    internal static void SaveData()
    {
        StringBuilder sb = new StringBuilder();

        foreach (var record in CompleteRecords)
        {
            // Writes one JSON object per line, the same format LoadData reads back line by line.
            string json = JsonUtility.ToJson(record);
            sb.AppendLine(json);
        }

        PlayerPrefs.SetString(keyName, sb.ToString());
        PlayerPrefs.Save();
    }

    internal static void LoadData()
    {
        if (PlayerPrefs.HasKey(keyName))
        {
            using (System.IO.StringReader st = new System.IO.StringReader(PlayerPrefs.GetString(keyName)))
            {
                string line;
                while ((line = st.ReadLine()) != null)
                {
                    var loadedData = JsonUtility.FromJson<CommonData.CompleteRecord>(line);
                    CompleteRecords.Add(loadedData);
                }
            }
        }
    }

    internal static string GetStringElapsedTime(float elapsedTime)
    {
        // Fractions are cut off: 125.7 seconds gives min 2 and sec 5, shown as "02:05".
        int min = (int)(elapsedTime / 60);
        int sec = (int)(elapsedTime % 60);

        return min.ToString("00") + ":" + sec.ToString("00");
    }
}
