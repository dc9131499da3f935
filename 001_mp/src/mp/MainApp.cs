using System;
using System.Net;
using System.Diagnostics;
using Autofac;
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

		public MainApp(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		public override void OnCreate()
		{
			base.OnCreate();

			// Allows at most 6 concurrent HTTP connections per host.
			ServicePointManager.DefaultConnectionLimit = 6;

			var container = ContainerAccessor.BuildDependencyRegistrar();

			// The scope must exist before anything is resolved from it below.
			Scope = container.BeginLifetimeScope();

			Scope.Resolve<ServiceLocator>();

			ServiceSetup.SetServiceProvider(ContextHelper.FromContext(Android.App.Application.Context));
			// Service provider setup runs first, before configuration initialization.
			ConfigSetup.Initialize(Defaults.GlobalAppContext);
		}

		~MainApp()
		{
			this.Scope.Dispose();
		}
	}
}
