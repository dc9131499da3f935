using System;
using Android.App;
using Android.Runtime;

// What Android does at start: create the [Application], run OnCreate, launch the MainLauncher
// activity (or the activity named by the first argument), run the main looper until idle.
var app = new mp.MainApp(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
AndroidHost.Start(app);
if (args.Length > 0)
	AndroidHost.Launch(typeof(mp.MainApp).Assembly.GetType(args[0], true));
else
	AndroidHost.LaunchMainLauncher(typeof(mp.MainApp).Assembly);
AndroidHost.Pump();
Console.WriteLine(AndroidHost.DumpScreen());
