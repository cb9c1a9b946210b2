/*
 * Lets async methods return ETTask<T>. The attribute makes the compiler build such methods with
 * ETAsyncTaskMethodBuilder. That builder forwards Create, Start, the await hooks, SetResult and
 * SetException to an AsyncTaskMethodBuilder<T> and wraps its Task. Awaiting an ETTask uses that
 * Task's awaiter, so results and exceptions arrive exactly as they would from Task<T>.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace ETModel
{
    /// <summary>
    /// Task-like return type of the async helpers. It wraps the Task of the method and is awaited
    /// like one.
    /// </summary>
    [AsyncMethodBuilder(typeof(ETAsyncTaskMethodBuilder<>))]
    public readonly struct ETTask<T>
    {
        /// <summary>
        /// A default ETTask&lt;T&gt; holds null here, and awaiting it throws
        /// NullReferenceException.
        /// </summary>
        private readonly Task<T> task;

        public ETTask(Task<T> task)
        {
            this.task = task;
        }

        public TaskAwaiter<T> GetAwaiter()
        {
            return this.task.GetAwaiter();
        }
    }

    /// <summary>
    /// Hands every step on to AsyncTaskMethodBuilder.
    /// </summary>
    public struct ETAsyncTaskMethodBuilder<T>
    {
        /// <summary>
        /// Must stay a mutable field, because the forwarded calls change the inner builder's state
        /// in place.
        /// </summary>
        private AsyncTaskMethodBuilder<T> builder;

        public static ETAsyncTaskMethodBuilder<T> Create()
        {
            return new ETAsyncTaskMethodBuilder<T> { builder = AsyncTaskMethodBuilder<T>.Create() };
        }

        /// <summary>
        /// Each read wraps the inner builder's Task, which that builder creates on first access and
        /// then keeps returning.
        /// </summary>
        public ETTask<T> Task => new ETTask<T>(this.builder.Task);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            this.builder.Start(ref stateMachine);
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
            this.builder.SetStateMachine(stateMachine);
        }

        public void SetResult(T result)
        {
            this.builder.SetResult(result);
        }

        public void SetException(Exception exception)
        {
            this.builder.SetException(exception);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            this.builder.AwaitOnCompleted(ref awaiter, ref stateMachine);
        }

        /// <summary>
        /// Taken for awaiters such as TaskAwaiter that implement ICriticalNotifyCompletion.
        /// </summary>
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            this.builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
        }
    }
}
