using System;

namespace GongSolutions.Wpf.DragDrop {

  /// <summary>
  ///   If the target item can be inserted/reordered in the target collection, this determines if it should insert before / after the target item.
  /// </summary>
  [Flags]
  public enum RelativeInsertPosition {
    /// <summary>
    ///   Inserts the source item before the target item.
    /// </summary>
    BeforeTargetItem,
    /// <summary>
    ///   Inserts the source item after the target item.
    /// </summary>
    AfterTargetItem,
    /// <summary>
    ///   Determines whether to insert before or after the target
    ///   item based on whether the mouse was hovering over the upper
    ///   or lower half of the target item.
    /// </summary>
    TargetItemCenter
  }
}
