/*
 * Checks the completion test against every layout id from 0 to 5 and every board size from 3 to 8.
 * Each solved board built from the layout's panel info must pass. After tiles 1 and 2 trade places
 * in ArrPanels, the same board must fail.
 */
using UnityEngine;
using Xunit;

public class CompleteCheckTests
{
    [Fact]
    public void EachLayoutsSolvedBoardIsAcceptedAndASwapIsRefused()
    {
        Game.Start();
        for (int layout = 0; layout <= 5; layout++)
        {
            for (int size = 3; size <= 8; size++)
            {
                PanelLayoutSelector.panelLayoutId = layout;
                PanelManager.PanelSize = size;
                PanelLayout.CreatePanelInfo();
                PanelManager.CreatePanels(PanelManager.ArrPanelinfo);
                Assert.True(CompleteCheck.Complete(), $"layout {layout}, size {size}");

                // Only the tile objects in ArrPanels are swapped, while ArrPanelinfo keeps the
                // solved order, so the refusal at the next check comes from the tile grid alone.
                Vector2Int one = PanelManager.GetPanelsPos(1), two = PanelManager.GetPanelsPos(2);
                GameObject[,] tiles = PanelManager.ArrPanels;
                (tiles[one.x, one.y], tiles[two.x, two.y]) = (tiles[two.x, two.y], tiles[one.x, one.y]);
                Assert.False(CompleteCheck.Complete(), $"layout {layout}, size {size}, swapped");
            }
        }
    }
}
