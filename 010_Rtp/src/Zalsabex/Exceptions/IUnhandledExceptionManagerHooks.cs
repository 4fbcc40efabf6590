/*
 * Declares a callback signature for unhandled exceptions and an interface for registering
 * exception handlers.
 */
using Zalsabex.Exceptions;
using System;

namespace Zalsabex.Exceptions
{
    public delegate void UnhandledExceptionEventDelegate(Exception exception, ExceptionInfo exceptionInfo);

    public interface IUnhandledExceptionManagerHooks
    {
        void AddHandlerHook(Action<Exception> handler);
    }
}
