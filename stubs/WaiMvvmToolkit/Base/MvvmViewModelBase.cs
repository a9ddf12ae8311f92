/*
 * Stand-in for the MVVM toolkit (not the real one): the view-model bases. IsInDesignModeStatic is
 * set by the view bases when a designer hosts them.
 */
namespace WaiMvvmToolkit.Base
{
    public abstract class MvvmViewModelBase : SimpleModelBase
    {
        public static bool IsInDesignModeStatic { get; internal set; }
    }

    public abstract class DynamicViewModelBase : MvvmViewModelBase
    {
        protected virtual void Dispose(bool i_Disposing)
        {
        }
    }
}
