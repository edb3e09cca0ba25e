/*
 * Serves test persistence from an in-memory database started inside the process, which exposes an
 * HTTP endpoint on the given port that a client store talks to. Both stores are built on first
 * use: every public entry point that returns a session or commands goes through Get, which runs
 * Initialize through the lazy loader. Overloads taking a database name create that database if
 * needed before opening a session on it. Dispose releases the server and then the client.
 */
using System;
using Raven.Client;
using Raven.Client.Document;
using Raven.Client.Embedded;
using Raven.Client.Extensions;
using Raven.Client.Indexes;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Microkernel.Utility;

namespace ZaldeVio.Framework.Persistence
{
	public class MultiTenantInMemoryPersistence : IExtendedPersistence
	{
		private readonly int _port;
        private readonly LazyLoader _lazyLoader;
        private EmbeddableDocumentStore _server;
        private DocumentStore _client;

		public MultiTenantInMemoryPersistence(int port)
		{
			_port = port;
            _lazyLoader = new LazyLoader(Initialize);
		}

        /// <summary>
        /// Guarded by the lazy loader, so the stores are built on first access if no session has
        /// been opened yet.
        /// </summary>
        public IPersistenceDbCommands DbCommands
        {
            get { return Get(() => new DatabaseCommandsWrapper(_client)); }
        }

        public IPersistenceSession OpenSession()
        {
            return Get(() => new DocumentSessionWrapper(_client.OpenSession()));
        }

        public IAsyncPersistenceSession OpenAsyncSession()
        {
            return Get(() => new AsyncDocumentSessionWrapper(_client.OpenAsyncSession()));
        }

        public IPersistenceSession OpenSession(string database)
        {
            return Get(() =>
            {
                _client.DatabaseCommands.EnsureDatabaseExists(database);

                return new DocumentSessionWrapper(_client.OpenSession(database));
            });
        }

        public IExtendedPersistenceSession OpenExtendedSession(string database)
        {
            return Get(() =>
            {
                _client.DatabaseCommands.EnsureDatabaseExists(database);

                return new DocumentSessionWrapper(_client.OpenSession(database));
            });
        }

	    public IAsyncPersistenceSession OpenAsyncSession(string database)
	    {
	        return Get(() =>
	        {
	            _client.DatabaseCommands.EnsureDatabaseExists(database);

	            return new AsyncDocumentSessionWrapper(_client.OpenAsyncSession(database));
	        });
	    }

        /// <summary>
        /// Returns null until a session has been opened, since initialization is deferred.
        /// </summary>
        public IDocumentStore DocumentStore
        {
            get { return _client; }
        }

        public void Dispose()
        {
            // The null checks let Dispose run before initialization, or more than once, without
            // failing.
            if (_server != null)
                _server.Dispose();

            _server = null;

            if (_client != null)
                _client.Dispose();

            _client = null;
        }

        private void Initialize()
        {
            string persistenceUrl = "http://127.0.0.1:{0}".Fmt(_port);

            _server = new EmbeddableDocumentStore
            {
                RunInMemory = true,
                UseEmbeddedHttpServer = true,
                Conventions = new PersistenceConventions()
            };
            // The server must listen on the same port that the client URL points at.
            _server.Configuration.Port = _port;
		    _server.Initialize();

            _client = new DocumentStore
            {
                Url = persistenceUrl,
                Conventions = new PersistenceConventions(),
                DefaultDatabase = "UnitTestMultiTenant",
            };
            _client.Initialize();
            // This runs after both stores are initialized, because putting the index needs the
            // server listening and the client connected.
            new RavenDocumentsByEntityName().Execute(_client);
        }

        /// <summary>
        /// Every caller routes through here so the stores exist before func dereferences _client.
        /// </summary>
        private T Get<T>(Func<T> func)
        {
            _lazyLoader.EnsureExecuted();

            return func();
        }
    }
}
