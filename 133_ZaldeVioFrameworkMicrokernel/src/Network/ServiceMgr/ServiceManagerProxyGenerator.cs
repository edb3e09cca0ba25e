using System;
using System.Collections.Generic;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using ZaldeVio.Framework.Exceptions;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.Exceptions;
using ZaldeVio.Framework.Microkernel.ServiceClientProxies;
using ZaldeVio.Framework.Microkernel.ServiceHostProxies;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Framework.Microkernel.Network.ServiceMgr
{
	[Serializable]
	[Export(typeof(IServiceProxyFactory))]
	internal class ServiceManagerProxyGenerator : IServiceProxyFactory
	{
		private readonly Dictionary<string, string> _cacheFoldersByContractAssembly = new Dictionary<string, string>();

		[Import]
		private ILogger _log = new EmptyLogger();

		[Import]
		internal ISystemProperties SystemProperties { get; set; }

		public T GetServiceClientProxy<T>(IChannelManager<T> channelManager)
		{
			Type proxyType = GetProxyType(typeof(T), typeof(ServiceClientProxyBase<>));
			return CreateClientProxyInstance(channelManager, proxyType);
		}

		public T GetServiceHostProxy<T>(T service)
		{
			Type proxyType = GetProxyType(typeof(T), typeof(ServiceHostProxyBase<>));
			return this.CreateHostProxyInstance(service, proxyType);
		}

		private Assembly GetServiceProxiesAssembly(Assembly serviceContractAssembly)
		{
			string cacheFolder = this.GetCacheFolder(serviceContractAssembly);
			string assemblyName = serviceContractAssembly.GetName().Name;

			// get the output file for the generated proxies assembly
			string outputFile = Path.Combine(cacheFolder, "{0}.ServiceProxies.DLL".Fmt(assemblyName));

			// since multiple instances of this session host may start at the same time (be it on different processes)
			// let's synchronize our work so that only one proxy assembly is generated even if multiple configure it.
			var proxyGenMutexName = "proxygen-" + assemblyName;

			// The mutex is named, so it is shared by every process on the machine; the name uses
			// only the simple assembly name, so contract libraries that differ only in version
			// still take turns building.
			using (var proxyGenMutex = new Mutex(false, proxyGenMutexName))
			{
				// Check-then-build must happen under the lock; otherwise two processes could both
				// see no file and both write the same output path.
				proxyGenMutex.WaitOne();

				try
				{
					if (File.Exists(outputFile))
					{
						try
						{
							// Loaded from its bytes, so the cached copy in the hash folder binds its references
							// in this domain (to this plugin folder's contract copy), not to the first domain's.
							return Assembly.Load(File.ReadAllBytes(outputFile));
						}
						catch (BadImageFormatException)
						{
							// ignore, file is bad so we'll just regenerate it below
						}
					}

					return this.GenerateServiceProxiesAssembly(serviceContractAssembly, outputFile);
				}
				finally
				{
					// Released in finally so a failed compile or load does not leave the mutex
					// held; another waiter would then get an abandoned-mutex exception.
					proxyGenMutex.ReleaseMutex();
				}
			}
		}

		private Assembly GenerateServiceProxiesAssembly(Assembly serviceContractAssembly, string outputFile)
		{
			this._log.WriteDebug("Generating service proxies for {0}...".Fmt(serviceContractAssembly.Location), null,"C:\\BuildAgent\\work\\65d3dbdfcc2312ec\\src\\ZaldeVio.Framework.Microkernel\\Network\\ServiceMgr\\ServiceManagerProxyGenerator.cs", 101);

			Stopwatch sw = Stopwatch.StartNew();

			var targetUnit = new CodeCompileUnit();

			var options = new CodeGeneratorOptions
			{
				BracingStyle = "C"
			};

			var compilerParams = new CompilerParameters
			{
				GenerateInMemory = true,
				TreatWarningsAsErrors = false,
				GenerateExecutable = false,
				OutputAssembly = outputFile
			};

			// added referenced assemblies explicitly
			var referencedAssemblies = new[]
			{
				"System.dll",
				"System.Xml.dll",
				"System.Xml.Linq.dll",
				"System.ServiceModel.dll",
				"System.ServiceModel.Web.dll",
				serviceContractAssembly.Location,
				typeof(IService).Assembly.Location,
				typeof(ServiceManagerProxyGenerator).Assembly.Location
			};

			// referenced implicitly because assemblies already loaded in target AppDomain
			var currentlyLoadedAssemblies =
				AppDomain.CurrentDomain.GetAssemblies()
					// Assemblies loaded from bytes (proxies generated before) have no file to reference,
					// or one already deleted with an earlier output folder.
					.Where(assembly => !assembly.IsDynamic && assembly.Location != string.Empty && File.Exists(assembly.Location))
					.Select(GetAssemblyPath);

			// ensure assemblies are referenced just once
			var assembliesToReference =
				currentlyLoadedAssemblies.Concat(referencedAssemblies)
					.DistinctBy(Path.GetFileName, StringComparer.InvariantCultureIgnoreCase)
					.ToArray();

			// References go on both the compile unit and the compiler parameters; the compiler
			// uses the latter when compiling from source text.
			targetUnit.ReferencedAssemblies.AddRange(assembliesToReference);
			compilerParams.ReferencedAssemblies.AddRange(assembliesToReference);

			var serviceContracts = serviceContractAssembly.GetTypes().Where(IsServiceContract).ToList();

			// generate CodeDom objects
			foreach (var serviceCtr in serviceContracts)
			{
				// Every contract yields two types with the same simple name in different
				// namespaces; GetProxyType relies on exactly this naming, baseType namespace plus
				// contract name.
				GenerateCodeDom(serviceCtr, typeof (ServiceHostProxyBase<>).Namespace, typeof (ServiceHostProxyBase<>), false, targetUnit);
				GenerateCodeDom(serviceCtr, typeof (ServiceClientProxyBase<>).Namespace, typeof (ServiceClientProxyBase<>), true, targetUnit);
			}

			this._log.WriteDebug("Compiling service proxies...", null, "C:\\BuildAgent\\work\\65d3dbdfcc2312ec\\src\\ZaldeVio.Framework.Microkernel\\Network\\ServiceMgr\\ServiceManagerProxyGenerator.cs", 144);

			using (var provider = CodeDomProvider.CreateProvider("CSharp"))
			{
				// generate C# source code from CodeDom objects
				var code = GenerateCode(provider, targetUnit, options);

				// compile C# source code into assembly
				var module = Compile(provider, compilerParams, code);

				// Two proxies per contract, host and client. If the build takes under 1 ms,
				// elapsedMs is 0 and the rate prints as infinity rather than throwing, since it is
				// floating division.
				int count = serviceContracts.Count*2;

				var elapsedMs = sw.ElapsedMilliseconds;
				this._log.WriteDebug("Generated {0} service proxies in {1}ms (avg of {2:0.00} per sec)".Fmt(count, elapsedMs, count/(elapsedMs/1000.0)), null, "C:\\BuildAgent\\work\\65d3dbdfcc2312ec\\src\\ZaldeVio.Framework.Microkernel\\Network\\ServiceMgr\\ServiceManagerProxyGenerator.cs", 156);

				return module.Assembly;
			}
		}

		private Type GetProxyType(Type serviceContract, Type baseType)
		{
			Assembly proxiesAssembly = this.GetServiceProxiesAssembly(serviceContract.Assembly);

			// Nested or generic contract names would not match here, because only Name, not
			// FullName, is used for both the generated class and this lookup.
			string fullProxyTypeName = "{0}.{1}".Fmt(baseType.Namespace, serviceContract.Name);

			Type proxyType = proxiesAssembly.GetType(fullProxyTypeName);

			if (proxyType == null)
			{
				throw new ProxyCompilationException("Could not find service proxy for contract: " + serviceContract.FullName);
			}

			return proxyType;
		}

		internal T CreateClientProxyInstance<T>(IChannelManager<T> channelManager, Type serviceClientProxyType)
		{
			// The generated client class has exactly one public constructor taking
			// IChannelManager<T>; this lookup must match CreateConstructor.
			var ctor = serviceClientProxyType.GetConstructor(new[] { typeof(IChannelManager<T>) });
			if (ctor == null)
			{
				string dependencyType = typeof (T).Name;
				string classBeingCreated = serviceClientProxyType.Name;

				throw new
					UnexpectedFrameworkException(("Missing required constructor in the class '{0}'.\n  Please check if the following constructor is defined:\n  "
						+ "public {0}(IChannelManager<{1}> channelManager) : base(channelFactory) {{ }}").Fmt(classBeingCreated, dependencyType));
			}

			return (T)ctor.Invoke(new object[] { channelManager });
		}

		internal T CreateHostProxyInstance<T>(T service, Type serviceHostProxyType)
		{
			var ctor = serviceHostProxyType.GetConstructor(new[] { typeof (T) });
			if (ctor == null)
			{
				string dependencyType = typeof(T).Name;
				string classBeingCreated = serviceHostProxyType.Name;

				throw new 
					UnexpectedFrameworkException(("Missing required constructor in the class '{0}'.\n  Please check if the following constructor is defined:\n  "
						+ "public {0}({1} dest) : base(dest) {{ }}").Fmt(classBeingCreated, dependencyType));
			}

			return (T) ctor.Invoke(new object[] {service});
		}

		internal static void ValidateCompilerResults(CompilerResults results)
		{
			if (results.Errors.HasErrors)
			{
				string errors = string.Empty;

				// Each error line is collected so the exception lists all compiler messages, not
				// just the first.
				for (int i = 0; i < results.Errors.Count; i++)
					errors += "{0}\n".Fmt(results.Errors[i]);

				throw new ProxyCompilationException(errors);
			}
		}

		private string GetCacheFolder(Assembly serviceContractAssembly)
		{
			// for the same service contract, use the same cache folder
			string serviceContractAssemblyName = serviceContractAssembly.FullName;
			// This cache is per instance, uses a plain Dictionary and is not locked; concurrent
			// first calls for one contract library could both reach Add and throw on the duplicate
			// key.
			if (this._cacheFoldersByContractAssembly.ContainsKey(serviceContractAssemblyName))
			{
				return _cacheFoldersByContractAssembly[serviceContractAssemblyName];
			}

			// otherwise, we'll create a new cache folder by calculating a hash of all meaningful parameters.
			// frameworkAssembly and coreAssembly are here only to provide an automatic differentiation for 
			// different versions of the framework (the framework is the only thing that may need new proxy
			// generation because it's source code may change)
			Assembly frameworkAssembly = GetType().Assembly;
			Assembly coreAssembly = typeof (IPlugin).Assembly;

			// The key changes whenever the framework, core or contract library is rebuilt, because
			// file write times are included along with full names. Old folders are left behind,
			// not cleaned up.
			string hashInput = frameworkAssembly.FullName + '|' +
			                   new FileInfo(frameworkAssembly.Location).LastWriteTimeUtc.Ticks + '|' +

			                   coreAssembly.FullName + '|' +
			                   new FileInfo(coreAssembly.Location).LastWriteTimeUtc.Ticks + '|' +

			                   serviceContractAssemblyName + '|' +
			                   new FileInfo(serviceContractAssembly.Location).LastWriteTimeUtc.Ticks;

			string cacheFolderName;
			using (var md5 = MD5.Create())
			{
				// MD5 serves only to turn the input into a short folder name; 16 bytes give 32
				// lowercase hex characters.
				var hashBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(hashInput));

				var sb = new StringBuilder();
				foreach (var b in hashBytes)
					sb.Append(b.ToString("x2"));

				cacheFolderName = sb.ToString();
			}

			// ensure output folder is created
			var cacheFolder = Path.GetFullPath(Path.Combine(SystemProperties.Get(DefaultSystemProperties.OutputFolder), "cache", "serviceProxies", cacheFolderName));
			// CreateDirectory already succeeds when the folder exists; the check just skips the
			// call.
			if (!Directory.Exists(cacheFolder))
				Directory.CreateDirectory(cacheFolder);
			// add it to our local cache
			this._cacheFoldersByContractAssembly.Add(serviceContractAssemblyName, cacheFolder);
			return cacheFolder;
		}

		private static bool IsServiceContract(Type type)
		{
			// A contract needs all three: an interface, ServiceContractAttribute declared directly
			// on it (inherit is false), and deriving from IService.
			return type.IsInterface && type.IsDefined(typeof(ServiceContractAttribute), false)
				&& typeof(IService).IsAssignableFrom(type);
		}

		private static string GetAssemblyPath(Assembly assembly)
		{
			var uri = new UriBuilder(assembly.CodeBase).Uri;
			return Uri.UnescapeDataString(uri.PathAndQuery + uri.Fragment);
		}

		private static void GenerateCodeDom(Type serviceContract, string typeNamespace, Type baseType, bool isClient, CodeCompileUnit targetUnit)
		{
			// create namespace
			var codeNamespace = new CodeNamespace(typeNamespace);

			// add type to namespace
			var classTarget = CreateTargetClass(serviceContract, baseType, isClient);
			codeNamespace.Types.Add(classTarget);

			// add namespace to unit
			targetUnit.Namespaces.Add(codeNamespace);
		}

		private static CodeTypeDeclaration CreateTargetClass(Type serviceContract, Type baseType, bool isClient)
		{
			// The generated class takes the contract's simple name and is sealed, so no user type
			// can derive from it.
			CodeTypeDeclaration targetClass = new CodeTypeDeclaration(serviceContract.Name)
			{
				IsClass = true,
				TypeAttributes = TypeAttributes.Public | TypeAttributes.Sealed
			};

			if (isClient)
			{
				// Only client proxies are marked serializable; host proxies wrap a live service
				// and are not.
				targetClass.CustomAttributes.Add(new CodeAttributeDeclaration(new CodeTypeReference(typeof(SerializableAttribute))));
			}

			// add base types
			targetClass.BaseTypes.Add(baseType.MakeGenericType(serviceContract));
			// The contract is listed after the generic base class, matching C# rules that a base
			// class precede interfaces.
			targetClass.BaseTypes.Add(serviceContract);

			CreateConstructor(serviceContract, targetClass, isClient);

			ImplementContract(serviceContract, targetClass);

			return targetClass;
		}

		private static Module Compile(CodeDomProvider provider, CompilerParameters compilerParams, string code)
		{
			var results = provider.CompileAssemblyFromSource(compilerParams, code);
			ValidateCompilerResults(results);
			// A CodeDom compile produces a single-module assembly, so the first module is the only
			// one.
			return results.CompiledAssembly.GetModules()[0];
		}

		private static string GenerateCode(CodeDomProvider provider, CodeCompileUnit targetUnit, CodeGeneratorOptions options)
		{
			using (var sourceWriter = new StringWriter(CultureInfo.InvariantCulture))
			{
				provider.GenerateCodeFromCompileUnit(targetUnit, sourceWriter, options);
				return sourceWriter.ToString();
			}
		}

		private static void ImplementContract(Type serviceInterface, CodeTypeDeclaration targetClass)
		{
			// Each contract method becomes a public final method that forwards to the base class's
			// Dest (the channel for a client, the plugin for a host) and hands failures to its
			// HandleException before rethrowing them. GetInterfaces already lists every inherited
			// interface, each once, so their members are emitted from it in the same pass.
			targetClass.Members.AddRange(serviceInterface.GetMethods().Concat(serviceInterface.GetInterfaces().SelectMany(i => i.GetMethods())).Select(m =>
			{
				CodeParameterDeclarationExpressionCollection parameterList = new CodeParameterDeclarationExpressionCollection();
				var parameters = new List<CodeExpression>();

				foreach (var p in m.GetParameters())
				{
					var parameterType = new CodeTypeReference(p.ParameterType);

					var parameterDeclaration = new CodeParameterDeclarationExpression(parameterType, p.Name);
					parameterList.Add(parameterDeclaration);

					parameters.Add(new CodeArgumentReferenceExpression(parameterDeclaration.Name));
				}

				var targetMethod = new CodeMemberMethod
				{
					Name = m.Name,
					ReturnType = new CodeTypeReference(m.ReturnType),
					Attributes = MemberAttributes.Public | MemberAttributes.Final
				};
				targetMethod.Parameters.AddRange(parameterList);

				// The generated body is
				// try { return this.Dest.<Name>(args); } catch (Exception ex) { this.HandleException(ex); throw; }
				var invokeMethod = new CodeMethodInvokeExpression(
					new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Dest"), m.Name, parameters.ToArray());
				var call = m.ReturnType == typeof(void) ? (CodeStatement) new CodeExpressionStatement(invokeMethod) : new CodeMethodReturnStatement(invokeMethod);
				var handle = new CodeCatchClause("ex", new CodeTypeReference(typeof(Exception)),
					new CodeExpressionStatement(new CodeMethodInvokeExpression(new CodeThisReferenceExpression(), "HandleException", new CodeVariableReferenceExpression("ex"))),
					new CodeThrowExceptionStatement());
				targetMethod.Statements.Add(new CodeTryCatchFinallyStatement(new[] { call }, new[] { handle }));

				return targetMethod;
			}).ToArray());
		}

		private static void CreateConstructor(Type serviceContract, CodeTypeDeclaration targetClass, bool isClient)
		{
			CodeConstructor ctor = new CodeConstructor
			{
				Attributes = MemberAttributes.Public | MemberAttributes.Final
			};

			CodeParameterDeclarationExpression param; 
			if (isClient)
			{
				param = new CodeParameterDeclarationExpression(new CodeTypeReference(typeof(IChannelManager<>).MakeGenericType(serviceContract)), "channelManager");
			}
			else
			{
				param = new CodeParameterDeclarationExpression(new CodeTypeReference(serviceContract), "service");
			}

			ctor.Parameters.Add(param);
			// The constructor argument is passed straight to the base constructor, which keeps the
			// channel manager or the service.
			ctor.BaseConstructorArgs.Add(new CodeArgumentReferenceExpression(param.Name));

			targetClass.Members.Add(ctor);
		}
	}
}
