using System;
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Sdk.Common
{
    public static class TaskExtensions
    {
        public static Task<T> ContinueAndPropagateExceptions<T>(this Task task, Func<T> continuationFunc)
        {
            return ContinueAndPropagateExceptions(task, continuationFunc, null);
        }

        public static Task<T> ContinueAndPropagateExceptions<T>(
            this Task task, 
            Func<T> continuationFunc, 
            Action<Task, TaskCompletionSource<T>> handleExceptionTask)
        {
            // Parameter validation
            if (task == null)
                throw new ArgumentNullException("task");
            if (continuationFunc == null)
                throw new ArgumentNullException("continuationFunc");

            var tcs = new TaskCompletionSource<T>();
            
            // Catch any exceptions from the previous task and handle the exception in the given function
            if (handleExceptionTask != null)
            {
                task.ContinueWith(t => handleExceptionTask(t, tcs), TaskContinuationOptions.OnlyOnFaulted)
                    .ContinueWith(t => t.Exception.Handle(tcs.TrySetException), TaskContinuationOptions.OnlyOnFaulted);
            }
            else
            {
                task.ContinueWith(t => t.Exception.Handle(tcs.TrySetException), TaskContinuationOptions.OnlyOnFaulted);
            }

            // Propagate cancel signal
            task.ContinueWith(t => tcs.TrySetCanceled(), TaskContinuationOptions.OnlyOnCanceled);

            // If the continuation function throws an error, this will propagate the error
            task.ContinueWith(t => tcs.SetResult(continuationFunc()), TaskContinuationOptions.OnlyOnRanToCompletion)
                .ContinueWith(t => t.Exception.Handle(tcs.TrySetException), TaskContinuationOptions.OnlyOnFaulted);

            // Return the task we are propagating
            return tcs.Task;
        }

        public static Task<T2> ContinueAndPropagateExceptions<T1, T2>(this Task<T1> task, Func<T1, T2> continuationFunc)
        {
            return ContinueAndPropagateExceptions(task, continuationFunc, null);
        }

        public static Task<T2> ContinueAndPropagateExceptions<T1, T2>(this Task<T1> task, Func<T1, T2> continuationFunc, 
            Action<Task<T1>, TaskCompletionSource<T2>> handleExceptionTask)
        {
            // Parameter validation
            if (task == null)
                throw new ArgumentNullException("task");
            if (continuationFunc == null)
                throw new ArgumentNullException("continuationFunc");

            var tcs = new TaskCompletionSource<T2>();

            // Catch any exceptions from the previous task and handle the exception in the given function
            if (handleExceptionTask != null)
            {
                task.ContinueWith(t => handleExceptionTask(t, tcs), TaskContinuationOptions.OnlyOnFaulted)
                    .ContinueWith(t => t.Exception.Handle(tcs.TrySetException), TaskContinuationOptions.OnlyOnFaulted);
            }
            else
            {
                task.ContinueWith(t => t.Exception.Handle(tcs.TrySetException), TaskContinuationOptions.OnlyOnFaulted);
            }

            // Propagate cancel signal
            task.ContinueWith(t => tcs.TrySetCanceled(), TaskContinuationOptions.OnlyOnCanceled);
            
            // If the continuation function throws an error, this will propagate the error
            task.ContinueWith(t => tcs.SetResult(continuationFunc(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion)
                .ContinueWith(t => t.Exception.Handle(tcs.TrySetException), TaskContinuationOptions.OnlyOnFaulted);

            // Return the task we are propagating
            return tcs.Task;
        }
    }
}
