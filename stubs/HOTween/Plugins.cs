// Stand-in for HOTween's plugins that src passes as end values: PlugVector3, PlugColor (Plugins.Core),
// PlugVector3X/PlugVector3Y (Plugins, one axis only). src names PlugVector3 both qualified
// (Holoville.HOTween.Plugins.Core.PlugVector3) and bare in files that import Plugins and Plugins.Core or
// only Plugins; the global-namespace PlugVector3 below serves the bare name without an ambiguity.
using UnityEngine;

namespace Holoville.HOTween
{
    /// <summary>
    /// An end value given through a plugin: the value, whether it adds to the current one, and its axis (-1: all).
    /// </summary>
    internal interface IPlugin
    {
        object EndValue { get; }

        bool Relative { get; }

        int Axis { get; }
    }
}

namespace Holoville.HOTween.Plugins.Core
{
    public class PlugVector3 : IPlugin
    {
        private readonly Vector3 _endValue;
        private readonly bool _relative;

        public PlugVector3(Vector3 endValue) : this(endValue, false)
        {
        }

        public PlugVector3(Vector3 endValue, bool isRelative)
        {
            _endValue = endValue;
            _relative = isRelative;
        }

        object IPlugin.EndValue { get { return _endValue; } }

        bool IPlugin.Relative { get { return _relative; } }

        int IPlugin.Axis { get { return -1; } }
    }

    public class PlugColor : IPlugin
    {
        private readonly Color _endValue;

        public PlugColor(Color endValue)
        {
            _endValue = endValue;
        }

        object IPlugin.EndValue { get { return _endValue; } }

        bool IPlugin.Relative { get { return false; } }

        int IPlugin.Axis { get { return -1; } }
    }
}

namespace Holoville.HOTween.Plugins
{
    public class PlugVector3X : IPlugin
    {
        private readonly float _endValue;
        private readonly bool _relative;

        public PlugVector3X(float endValue, bool isRelative)
        {
            _endValue = endValue;
            _relative = isRelative;
        }

        object IPlugin.EndValue { get { return _endValue; } }

        bool IPlugin.Relative { get { return _relative; } }

        int IPlugin.Axis { get { return 0; } }
    }

    public class PlugVector3Y : IPlugin
    {
        private readonly float _endValue;
        private readonly bool _relative;

        public PlugVector3Y(float endValue, bool isRelative)
        {
            _endValue = endValue;
            _relative = isRelative;
        }

        object IPlugin.EndValue { get { return _endValue; } }

        bool IPlugin.Relative { get { return _relative; } }

        int IPlugin.Axis { get { return 1; } }
    }
}

/// <summary>
/// The bare name PlugVector3 as src writes it; the same plugin as Holoville.HOTween.Plugins.Core.PlugVector3.
/// </summary>
public class PlugVector3 : Holoville.HOTween.Plugins.Core.PlugVector3
{
    public PlugVector3(Vector3 endValue) : base(endValue)
    {
    }

    public PlugVector3(Vector3 endValue, bool isRelative) : base(endValue, isRelative)
    {
    }
}
