// Stand-in for the UniRx plug-in (not UniRx): ObservableWWW over the engine stand-in's WWW, with
// Subscribe and AddTo. Results reach the subscriber on the main thread; an HTTP error goes to onError.
using System;
using UnityEngine;

namespace UniRx
{
    public class WWWErrorException : Exception
    {
        public WWWErrorException(WWW www) : base(www.error) { WWW = www; }
        public WWW WWW { get; }
        public override string ToString() => "WWWErrorException " + WWW.url + ": " + WWW.error;
    }

    public static class ObservableWWW
    {
        public static IObservable<WWW> GetWWW(string url) => new WWWObservable(() => new WWW(url, null));
        public static IObservable<WWW> PostWWW(string url, WWWForm content) => new WWWObservable(() => new WWW(url, content));
    }

    /// <summary>Cold: each subscription makes its own request.</summary>
    sealed class WWWObservable : IObservable<WWW>
    {
        readonly Func<WWW> request;
        public WWWObservable(Func<WWW> request) { this.request = request; }
        public IDisposable Subscribe(IObserver<WWW> observer)
        {
            var subscription = new Subscription();
            var www = request();
            www.Completed += () =>
            {
                if (subscription.Disposed) return;
                if (www.error != null) observer.OnError(new WWWErrorException(www));
                else { observer.OnNext(www); observer.OnCompleted(); }
            };
            return subscription;
        }
    }

    sealed class Subscription : IDisposable
    {
        internal Component owner;
        bool disposed;
        /// <summary>Disposed by hand, or by the destruction of the object it was added to.</summary>
        public bool Disposed => disposed || (!ReferenceEquals(owner, null) && !owner);
        public void Dispose() => disposed = true;
    }

    sealed class AnonymousObserver<T> : IObserver<T>
    {
        readonly Action<T> onNext; readonly Action<Exception> onError; readonly Action onCompleted;
        public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        { this.onNext = onNext; this.onError = onError; this.onCompleted = onCompleted; }
        public void OnNext(T value) => onNext(value);
        public void OnError(Exception error) { if (onError != null) onError(error); else throw error; }
        public void OnCompleted() => onCompleted?.Invoke();
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted) =>
            source.Subscribe(new AnonymousObserver<T>(onNext, onError, onCompleted));
    }

    public static class DisposableExtensions
    {
        /// <summary>
        /// Only this stub's own Subscription is tied to the component, and that tie is checked just
        /// when the request completes; any other disposable passes through unchanged. UniRx instead
        /// disposes whatever is added when the component's GameObject is destroyed.
        /// </summary>
        public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
        {
            if (disposable is Subscription s) s.owner = gameObjectComponent;
            return disposable;
        }
    }
}
