namespace ZaldeVio.Contracts.Reports
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Concurrent;
    using System.IO;
    using System.Linq;
    using System.Resources;
    using System.Text;
    using System.Web.Razor;
    using System.Web.Razor.Generator;
    using Microsoft.CSharp;

    /// <summary>
    /// A report's print template: a Razor text over <see cref="ReportTemplateBase{T}"/> (or a subclass named by
    /// @inherits), kept as the byte[] resource named after the report class in its extension's Template.Resource.
    /// </summary>
    internal static class ReportTemplate
    {
        private static readonly ConcurrentDictionary<Type, Type> Compiled = new ConcurrentDictionary<Type, Type>();

        public static byte[] Find(Type report)
        {
            var baseName = report.Namespace + ".Template.Resource";
            if (!report.Assembly.GetManifestResourceNames().Contains(baseName + ".resources"))
                return null;

            return new ResourceManager(baseName, report.Assembly).GetObject(report.Name) as byte[];
        }

        public static string Render<TModel>(Type report, byte[] template, TModel model)
        {
            var type = Compiled.GetOrAdd(report, _ => Compile(typeof(TModel), Encoding.UTF8.GetString(template)));
            var instance = (ReportTemplateBase<TModel>)Activator.CreateInstance(type);
            instance.Model = model;
            instance.Execute();
            return instance.ToString();
        }

        private static Type Compile(Type model, string template)
        {
            var host = new RazorEngineHost(new CSharpRazorCodeLanguage())
            {
                DefaultBaseClass = "ZaldeVio.Contracts.Reports.ReportTemplateBase<" + model.FullName.Replace('+', '.') + ">",
                DefaultNamespace = "ZaldeVio.Contracts.Reports.Templates",
                DefaultClassName = "Template",
                GeneratedClassContext = new GeneratedClassContext("Execute", "Write", "WriteLiteral")
            };
            host.NamespaceImports.Add("System");
            host.NamespaceImports.Add("System.Linq");
            var code = new RazorTemplateEngine(host).GenerateCode(new StringReader(template)).GeneratedCode;

            var provider = new CSharpCodeProvider();
            var source = new StringWriter();
            provider.GenerateCodeFromCompileUnit(code, source, new CodeGeneratorOptions());
            var references = AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => !assembly.IsDynamic && File.Exists(assembly.Location))
                .GroupBy(assembly => assembly.GetName().Name).Select(group => group.First().Location).ToArray();
            var result = provider.CompileAssemblyFromSource(new CompilerParameters(references) { GenerateInMemory = true }, source.ToString());
            if (result.Errors.HasErrors)
                throw new InvalidOperationException(string.Join(Environment.NewLine, result.Errors.Cast<CompilerError>().Where(error => !error.IsWarning)));

            return result.CompiledAssembly.GetType("ZaldeVio.Contracts.Reports.Templates.Template");
        }
    }
}
