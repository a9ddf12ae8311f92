using System.Windows;

namespace GongSolutions.Wpf.DragDrop {

  /// <summary>
  ///   This interface must be implemented when try to take advantage of some of the services offered
  ///   by the base framework before a drag and drop operation is performed. This enables the
  ///   framework to prepare before any dragging is done (for example, during MouseLeftButtonDown,
  ///   or in the events of a <see cref="DragDrop"/> class) 
  /// </summary>
  public interface IDragSource {

    /// <summary>
    ///   Starts the drag and drop operation.
    /// </summary>
    void StartDrag(IDragInfo dragInfo);

    /// <summary>
    ///   Called when the Data was Dropped. If using DragDropEffects.Move, the Source should now remove
    ///   it from the original position
    /// </summary>
    void Dropped(IDropInfo dropInfo);
  }
}
