/*
 * Decides whether the board is solved by comparing each tile's dispID with the number that cell
 * should carry under the current layout id. Ids 0 to 2 are row, snake and spiral order, and ids 3
 * to 5 are the same orders reversed. It reads PanelManager.ArrPanels indexed as [column, row], so
 * the array must be filled for PanelManager.PanelSize before a check. Null cells are skipped, so
 * the empty slot can be anywhere without failing the check. The expected numbering matches what
 * PanelLayout writes into ArrPanelinfo for the same id.
 */
using UnityEngine;

public class CompleteCheck : MonoBehaviour
{

    internal static bool Complete()
    {
        int panelLayout = PanelLayoutSelector.panelLayoutId;
        if (panelLayout == 0)
        {
            return CheckParalle(false);
        }
        else if (panelLayout == 1)
        {
            return CheckSnake(false);
        }
        else if (panelLayout == 2)
        {
            return CheckSpiral(false);
        }
        else if (panelLayout == 3)
        {
            return CheckParalle(true);
        }
        else if (panelLayout == 4)
        {
            return CheckSnake(true);
        }
        else if (panelLayout == 5)
        {
            return CheckSpiral(true);
        }
        // A layout id outside 0 to 5 always returns false, so that board never counts as solved.
        return false;
    }

    /// <summary>
    /// Row order: the cell at column j and row i must show i*size + j + 1, so on a 4×4 board the
    /// cell [2,1] must show 7.
    /// </summary>
    static bool CheckParalle(bool IsReverse)
    {
        int size = PanelManager.PanelSize;

        for (int i = 0; i < size; i++)
        { 
            for (int j = 0; j < size; j++)
            {
                if (PanelManager.ArrPanels[j, i] != null)
                {
                    if (IsReverse)
                    {
                        // In reverse the count starts at the bottom-right: the check becomes
                        // (size-1-i)*size + size - j, so on 4×4 the cell [0,0] must show 16 and
                        // [3,3] must show 1.
                        if (PanelManager.ArrPanels[j, i].GetComponent<Panel>().dispID != (size - 1 - i) * size + size - 1 - j + 1)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (PanelManager.ArrPanels[j, i].GetComponent<Panel>().dispID != i * size + j + 1)
                        {
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Walks the ring clockwise from the top-left: along the top, down the right side, back along
    /// the bottom and up the left side, then shrinks the bounds and repeats. num counts the cells
    /// in the order they are visited. Forward, each cell must show num; in reverse it must show
    /// size*size + 1 - num, so the first cell visited carries the largest number.
    /// </summary>
    static bool CheckSpiral(bool IsReverse)
    {
        int size = PanelManager.PanelSize;
        int num = 1;  // 開始番号
        int top = 0, bottom = size - 1, left = 0, right = size - 1;

        // Example on 3×3: the first ring visits [0,0], [1,0], [2,0], [2,1], [2,2], [1,2], [0,2]
        // and [0,1] as 1 to 8. The bounds then close to 1 on every side, and the centre [1,1] is
        // 9.
        while (top <= bottom && left <= right)
        {
            // 左から右
            for (int j = left; j <= right; j++)
            {
                if (PanelManager.ArrPanels[j, top] != null)
                {
                    int id = PanelManager.ArrPanels[j, top].GetComponent<Panel>().dispID;
                    if (IsReverse)
                    {
                        if (id != size * size + 1 - num)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (id != num)
                        {
                            return false;
                        }
                    }
                }
                // num advances even for a null cell, so the empty slot still uses up its place in
                // the sequence.
                num++;
            }
            top++;

            // 上から下
            for (int i = top; i <= bottom; i++)
            {
                if (PanelManager.ArrPanels[right, i] != null)
                {
                    int id = PanelManager.ArrPanels[right, i].GetComponent<Panel>().dispID;
                    if (IsReverse)
                    {
                        if (id != size * size + 1 - num)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (id != num)
                        {
                            return false;
                        }
                    }
                }
                num++;
            }
            right--;

            // 右から左
            if (top <= bottom)
            {
                for (int j = right; j >= left; j--)
                {
                    if (PanelManager.ArrPanels[j, bottom] != null)
                    {
                        int id = PanelManager.ArrPanels[j, bottom].GetComponent<Panel>().dispID;
                        if (IsReverse)
                        {
                            if (id != size * size + 1 - num)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (id != num)
                            {
                                return false;
                            }
                        }
                    }
                    num++;
                }
                bottom--;
            }

            // 下から上
            if (left <= right)
            {
                for (int i = bottom; i >= top; i--)
                {
                    if (PanelManager.ArrPanels[left, i] != null)
                    {
                        int id = PanelManager.ArrPanels[left, i].GetComponent<Panel>().dispID;
                        if (IsReverse)
                        {
                            if (id != size * size + 1 - num)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (id != num)
                            {
                                return false;
                            }
                        }
                    }
                    num++;
                }
                left++;
            }
        }
        return true;
    }

    /// <summary>
    /// Even rows run left to right, expecting i*size + j + 1, and odd rows run right to left,
    /// expecting i*size + size - j. On 4×4, row 1 reads 8, 7, 6, 5 from column 0 to column 3.
    /// </summary>
    static bool CheckSnake(bool IsReverse)
    {
        int size = PanelManager.PanelSize;

        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                if (i % 2 == 0)
                {
                    int rec = i * size + j + 1;
                    // In reverse the same expected number is checked at the cell mirrored through
                    // the centre, [size-1-j, size-1-i]. On 4×4 this means [3,3] must show 1 and
                    // [0,2] must show 5.
                    if (IsReverse)
                    {
                        if (PanelManager.ArrPanels[size - 1 - j, size - 1 - i] != null)
                        {
                            if (PanelManager.ArrPanels[size - 1 - j, size - 1 - i].GetComponent<Panel>().dispID != rec) 
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        if (PanelManager.ArrPanels[j, i] != null)
                        {
                            if (PanelManager.ArrPanels[j, i].GetComponent<Panel>().dispID != rec)
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    int rec = i * size + size - j;
                    if (IsReverse)
                    {
                        if (PanelManager.ArrPanels[size - j - 1, size - i - 1] != null)
                        {
                            if (PanelManager.ArrPanels[size - j - 1, size - i - 1].GetComponent<Panel>().dispID != rec)
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        if (PanelManager.ArrPanels[j, i] != null)
                        {
                            if (PanelManager.ArrPanels[j, i].GetComponent<Panel>().dispID != rec)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
        }
        return true;
    }
}
