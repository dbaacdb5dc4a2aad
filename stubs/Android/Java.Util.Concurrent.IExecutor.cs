// Stand-in for Mono.Android's Java.Util.Concurrent.IExecutor (java.util.concurrent.Executor), named by the FFmpeg binding.
using Android.Runtime;

namespace Java.Util.Concurrent
{
    [Register("java/util/concurrent/Executor", "", "Java.Util.Concurrent.IExecutorInvoker")]
    public interface IExecutor : IJavaObject
    {
    }
}
