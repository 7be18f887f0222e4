/*
 * Declares the background worker delegate type and the async-or-sync invoke choice.
 */
namespace CapSure
{
    delegate object BackgroundTaskWorker(params object[] parameters);

    enum InvokeType { Async, Sync };
}
