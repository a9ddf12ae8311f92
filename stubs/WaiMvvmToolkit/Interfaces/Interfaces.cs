/*
 * Stand-in for the MVVM toolkit (not the real one): the mediator, command and view status contracts.
 */
using System;
using System.Threading.Tasks;

namespace WaiMvvmToolkit.Interfaces
{
    public interface IMediator
    {
        void Register<T>(T i_Message, Action<object> i_Action);

        Task NotifyColleagues<T>(T i_Message, object i_Argument = null);

        void UnRegisterInstance(object i_Instance);
    }

    public interface IRelayCanExecuteCommand
    {
        void ExecuteCommand();
        bool CanExecuteCommand();
    }

    public interface IRelayCanExecuteParamCommand<in T>
    {
        void ExecuteCommand(T i_Parameter);
        bool CanExecuteCommand(T i_Parameter);
    }

    public interface IViewStatusAware
    {
        void Load();
        void UnLoad();
    }
}
