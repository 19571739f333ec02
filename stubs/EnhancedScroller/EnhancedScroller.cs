// Stand-in for the EnhancedScroller plug-in (EnhancedUI.EnhancedScroller): a list that asks its
// delegate for one cell per data index. Nothing is laid out or drawn, so a jump moves nothing.
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        public int dataIndex;
    }

    public class EnhancedScroller : MonoBehaviour
    {
        public enum TweenType { immediate, easeOutSine }

        readonly List<EnhancedScrollerCellView> _cells = new List<EnhancedScrollerCellView>();

        public IEnhancedScrollerDelegate Delegate { get; set; }

        /// <summary> Drops the cells it had and builds one per data index through the delegate. </summary>
        public void ReloadData()
        {
            foreach (EnhancedScrollerCellView old in _cells)
            {
                old.gameObject.SetActive(false);
                Destroy(old.gameObject);
            }
            _cells.Clear();
            int count = Delegate.GetNumberOfCells(this);
            for (int i = 0; i < count; i++)
            {
                EnhancedScrollerCellView cell = Delegate.GetCellView(this, i, i);
                cell.dataIndex = i;
                _cells.Add(cell);
            }
        }

        /// <summary> A new cell from the prefab, under the scroller. </summary>
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            EnhancedScrollerCellView cell = Instantiate(cellPrefab);
            cell.transform.SetParent(transform);
            return cell;
        }

        public void JumpToDataIndex(int dataIndex, float scrollerOffset, float cellOffset, bool useSpacing, TweenType tweenType, float tweenTime)
        {
        }
    }
}
