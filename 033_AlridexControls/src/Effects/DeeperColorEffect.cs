/*
 * Applies a custom pixel shader, compiled into this assembly as Effects/DeeperColor.ps, as a WPF
 * effect. The constructor builds a pack URI to that resource from the assembly's short name, which
 * is computed once and cached. The effect's only input is a Brush sampler on shader register 0,
 * which the constructor pushes to the shader right after the shader is assigned.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Reflection;

namespace Alridex.Controls.Effects
{
    public class DeeperColorEffect : ShaderEffect
    {
        #region Construction
        public DeeperColorEffect()
        {
            var shader = new PixelShader
                {
                    UriSource = new Uri($"pack://application:,,,/{AssemblyShortName};component/Effects/DeeperColor.ps")
                };
            this.PixelShader = shader;
            UpdateShaderValue(InputProperty);
        }
        #endregion

        #region GetAssemblyName
        private static string m_assemblyShortName;
        /// <summary>
        /// Assembly.ToString() yields the full display name, such as "Name, Version=…, Culture=…,
        /// PublicKeyToken=…", so the text before the first comma is the short name the pack URI
        /// needs.
        /// </summary>
        private static string AssemblyShortName
        {
            get
            {
                if (m_assemblyShortName == null)
                {
                    var a = typeof(DeeperColorEffect).Assembly;

                    // Pull out the FullName property, which is
                    // a string value like the one passed to
                    // Assembly.Load().
                    string assemblyFullName = a.ToString();

                    m_assemblyShortName = assemblyFullName.Split(',')[0];
                }
                return m_assemblyShortName;
            }
        }
        #endregion

        #region Input
        public Brush Input
        {
            get { return (Brush)GetValue(InputProperty); }
            set { SetValue(InputProperty, value); }
        }
        /// <summary>
        /// The 0 binds this brush to sampler register s0 in the shader.
        /// </summary>
        public static DependencyProperty InputProperty = RegisterPixelShaderSamplerProperty("Input", typeof(DeeperColorEffect), 0);
        #endregion
    }
}
