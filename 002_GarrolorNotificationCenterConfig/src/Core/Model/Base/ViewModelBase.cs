/*
 * Shared base for the app's view models, giving them one static logger and one mediator and tying
 * Load and UnLoad to logging. Disposal, whether explicit or by the finalizer, always removes the
 * instance from the mediator.
 */
using System;
using System.Linq.Expressions;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Interfaces;
using WaiMvvmToolkit.Mediator;
using NLog;

namespace Garrolor.NotificationCenter.Config.Core.Model.Base
{
    public class ViewModelBase : DynamicViewModelBase, IViewStatusAware
    {
        #region Common Mediator instance
        protected static readonly IMediator CommonMediator;
        #endregion
        protected static NLog.Logger Logger;
        #region ctor
        static ViewModelBase()
        {
            // Built once in the static constructor, so every derived view model logs through this
            // ViewModelBase logger.
            Logger = LogManager.GetCurrentClassLogger();
            CommonMediator = Mediator.Instance;
        }
        #endregion

        #region Public ViewStatus Methods
        /// <summary>
        /// This event will fire when the view is loaded
        /// This also means: the constructor has already run
        /// This also means: the dynamic model has already been loaded.
        /// </summary>
        public virtual void Load()
        {
            Logger.Debug("Load {0}", GetType().Name);
        }
        /// <summary>
        /// Unload Everything
        /// </summary>
        public virtual void UnLoad()
        {
            Logger.Debug("Unload {0}", GetType().Name);
        }
        #endregion

        #region Finalizer and Disposer
        /// <summary>
        /// Finalizer
        /// </summary>
        ~ViewModelBase()
        {
            Dispose(false);
        }
        /// <summary>
        /// Explicit dispose, could be called by using statements.
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
        }
        protected override void Dispose(bool i_disposing)
        {
            // Runs on both explicit and finalizer paths, so registrations are dropped even if
            // Dispose is never called.
            CommonMediator.UnRegisterInstance(this);

            if (i_disposing)
            {
                // Only the explicit path suppresses finalization, which keeps the cleanup from
                // running a second time.
                GC.SuppressFinalize(this);
            }
        }
        #endregion
    }
}
