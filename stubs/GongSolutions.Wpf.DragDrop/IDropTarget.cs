namespace GongSolutions.Wpf.DragDrop {
  /// <summary>
  ///   This interface must be implemented when try to take advantage of some of the services offered
  ///   by the base framework before a drop operation is performed. This enables the
  ///   framework to prepare before any dropping is done (for example, during the events of a 
  ///   <see cref="DragDrop"/> class) 
  /// </summary>
  public interface IDropTarget {
    /// <summary>
    ///   Called when the Dragging mouse is over the Drop Targets.
    /// </summary>
    void DragOver(IDropInfo i_DropInfo);

    /// <summary>
    ///   Called when the Mouse Button is raised over the Drop Target.
    /// </summary>
    void Drop(IDropInfo i_DropInfo);
  }
}
