using System;
using Java.Lang;

namespace mp.Libs
{
    // a java.lang.Runnable that calls a data-oriented Action
    // see: https://forums.xamarin.com/discussion/70327/anonymous-java-lang-runnable

    public class MyRunnable : Java.Lang.Object, IRunnable
    {
        /// <summary>
        /// Null is allowed; Run then does nothing.
        /// </summary>
        private Action onRun;

        public MyRunnable(Action onRun)
            => this.onRun = onRun;

        public void Run()
            => this.onRun?.Invoke();
    }
}
