/*
 * Application subclass that sets up the process at launch. It raises the HTTP connection limit,
 * builds the Autofac container and publishes it through the static Container field, opens a
 * lifetime scope, resolves ServiceLocator, and then configures ApiClient. The scope lives for the
 * whole application object and is disposed in the finalizer.
 */
using System;
using System.Net;
using System.Diagnostics;
using Autofac;
using Android.App;
using Android.Runtime;
using Bumptech.Glide;
using Java.Interop;
using static Android.Manifest;

namespace mp
{
	[Application(Debuggable = false)]
	public class MainApp : Android.App.Application
	{
		private ILifetimeScope Scope;

		/// <summary>
		/// Static, so code outside the application object can reach the container once OnCreate has
		/// run.
		/// </summary>
		public static IContainer Container;

		public MainApp(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		public override void OnCreate()
		{
			base.OnCreate();

			ServicePointManager.DefaultConnectionLimit = 6;

			var container = BootStrap.Container();
			Container = container;

			Scope = container.BeginLifetimeScope();

			// Resolved only so that it is constructed. The returned instance is not kept.
			Scope.Resolve<ServiceLocator>();

			ApiClient.SetUserAgent(mp.Libs.Helpers.GetUserAgent(Android.App.Application.Context));
			// The user agent is set first, before the run mode.
			ApiClient.SetRunMode(Defaults.GlobalAppContext);
		}

		~MainApp()
		{
			this.Scope.Dispose();
		}
	}
}
