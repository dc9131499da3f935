/*
 * Builds an Autofac container on the first call and returns that same one afterwards from a static
 * field. It registers several types as singletons, exposed under interfaces. It then adds a
 * service collection that carries a typed HttpClient registration for IApiClient.
 */
using Autofac;
using Autofac.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;

namespace mp 
{
	/// <summary>
	/// Custom Dependancy Injection using Autofac 
	/// </summary>
	public class BootStrap 
	{
		static Autofac.IContainer container;

		public static Autofac.IContainer Container ( ) 
		{
			if (container == null) 
			{
				var builder = new Autofac.ContainerBuilder ( );

				builder.RegisterType<PageLoader> ( ).SingleInstance ( ).As<IRemoteClient> ( );
				builder.RegisterType<RequestFactory> ( ).SingleInstance ( ).As<IApiClient> ();
				builder.RegisterType<ListingFormatter> ( ).SingleInstance ( ).As<ILabelFormatter> ( );
                builder.RegisterType<PreferenceStore>().SingleInstance().As<IKeyValueStore>();
				builder.RegisterType<ObjectFilters> ( ).SingleInstance ( );
				builder.RegisterType<ServiceLocator> ( ).SingleInstance ( );

                var httpclientsCollection = new Microsoft.Extensions.DependencyInjection.ServiceCollection ( );
                httpclientsCollection.AddHttpClient<IApiClient, RequestFactory>();

                // Populate copies the service collection's registrations, including HttpClient
                // factory support, into the Autofac builder. It must run before Build.
                builder.Populate(httpclientsCollection);

				container = builder.Build ( ); 
			}

			return container;
		}
	}
}
