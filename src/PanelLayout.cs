/*
 * Fills PanelManager.ArrPanelinfo with the solved numbering for the current layout id. The array
 * is PanelManager.PanelSize square and indexed as [column, row]. Ids 0 to 2 select row, snake and
 * spiral order, and ids 3 to 5 the same orders reversed; any other id leaves the array unchanged.
 * Each builder allocates a new array, so PanelSize must be set first. The numbers match what
 * CompleteCheck expects for the same id.
 */
using UnityEngine;

public class PanelLayout : MonoBehaviour

{
    internal static void CreatePanelInfo()
    {
        int panelLayout = PanelLayoutSelector.panelLayoutId;

        if (panelLayout == 0)
        {
            CreatePanelInfoParalle(false);
        }
        else if (panelLayout == 1)
        {
            CreatePanelInfoSnake(false);
        }
        else if(panelLayout == 2)
        {
            CreatePanelInfoSpiral(false);
        }
        else if (panelLayout == 3)
        {
            CreatePanelInfoParalle(true);
        }
        else if (panelLayout == 4)
        {
            CreatePanelInfoSnake(true);
        }
        else if (panelLayout == 5)
        {
            CreatePanelInfoSpiral(true);
        }

        return;
    }

    /// <summary>
    /// Row order puts i*n + j + 1 at column j and row i. In reverse the same number goes to the
    /// cell mirrored through the centre, so on 3×3 the bottom-right [2,2] holds 1 and the top-left
    /// [0,0] holds 9.
    /// </summary>
    internal static void CreatePanelInfoParalle(bool IsReverse)
    {
        int n = PanelManager.PanelSize;
        PanelManager.ArrPanelinfo = new int[n, n];

        for (int i = 0; i < n; i++)
        {
            for (int j = 0; j < n; j++)
            {
                if (IsReverse)
                {
                    int rec = i * n + j + 1;
                    PanelManager.ArrPanelinfo[n - j - 1, n - i - 1] = rec;
                }
                else
                {
                    int rec = i * n + j + 1;
                    PanelManager.ArrPanelinfo[j, i] = rec;
                }
            }
        }
    }

    /// <summary>
    /// num counts the cells in clockwise spiral order, starting at the top-left. Forward writes num
    /// and reverse writes n*n - num + 1. On 4×4 the first cell, [0,0], then gets 16, and the last
    /// cell visited, [1,2] in the inner ring, gets 1.
    /// </summary>
    internal static void CreatePanelInfoSpiral(bool IsReverse)
    {
        int n = PanelManager.PanelSize;
        PanelManager.ArrPanelinfo = new int[n, n];
        int num = 1;  
        int top = 0, bottom = n - 1, left = 0, right = n - 1;

        while (top <= bottom && left <= right)
        {
            // 左から右
            for (int j = left; j <= right; j++)
            {
                // On 4×4 the first visit in reverse writes 16 - 1 + 1 = 16, and the values count
                // down from there.
                if (IsReverse)
                {
                    PanelManager.ArrPanelinfo[j, top] = n * n - num + 1;
                    num++;
                }
                else
                {
                    PanelManager.ArrPanelinfo[j, top] = num++;
                }
            }
            top++;

            // 上から下
            for (int i = top; i <= bottom; i++)
            {
                if (IsReverse)
                {
                    PanelManager.ArrPanelinfo[right, i] = n * n - num + 1;
                    num++;
                }
                else
                {
                    PanelManager.ArrPanelinfo[right, i] = num++;
                }
            }
            right--;

            // 右から左
            if (top <= bottom)
            {
                // Runs only while an unvisited row remains, so the bottom pass never walks a row
                // the top pass has already used.
                for (int j = right; j >= left; j--)
                {
                    if (IsReverse)
                    {
                        PanelManager.ArrPanelinfo[j, bottom] = n * n - num + 1;
                        num++;
                    }
                    else
                    {
                        PanelManager.ArrPanelinfo[j, bottom] = num++;
                    }
                }
                bottom--;
            }

            // 下から上
            if (left <= right)
            {
                // Likewise runs only while an unvisited column remains on the left.
                for (int i = bottom; i >= top; i--)
                {
                    if (IsReverse)
                    {
                        PanelManager.ArrPanelinfo[left, i] = n * n - num + 1;
                        num++;
                    }
                    else
                    {
                        PanelManager.ArrPanelinfo[left, i] = num++;
                    }
                }
                left++;
            }
        }
    }

    /// <summary>
    /// Even rows run left to right with i*n + j + 1, and odd rows run right to left with i*n + n -
    /// j. On 3×3, row 1 reads 6, 5, 4 from column 0 to column 2, and row 2 reads 7, 8, 9. Reverse
    /// puts each number at the cell mirrored through the centre, so [2,2] holds 1.
    /// </summary>
    internal static void CreatePanelInfoSnake(bool IsReverse)
    {
        int n = PanelManager.PanelSize;
        PanelManager.ArrPanelinfo = new int[n, n];

        for (int i = 0; i < n; i++)
        {
            for (int j = 0; j < n; j++)
            {
                if (i % 2 == 0)
                {
                    int rec = i * n + j + 1;

                    if (IsReverse)
                    {
                        PanelManager.ArrPanelinfo[n - j - 1, n - i - 1] = rec;
                    }
                    else
                    {
                        PanelManager.ArrPanelinfo[j, i] = rec;
                    }
                }
                else
                {
                    // On odd rows column 0 gets the row's largest number: on 4×4, row 1 column 0
                    // gets 4 + 4 - 0 = 8.
                    int rec = i * n + n - j;

                    if (IsReverse)
                    {
                        PanelManager.ArrPanelinfo[n - j - 1, n - i - 1] = rec;
                    }
                    else
                    {
                        PanelManager.ArrPanelinfo[j, i] = rec;
                    }
                }
            }
        }
    }
}
