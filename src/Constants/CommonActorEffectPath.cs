using System.Collections.Generic;

namespace Constants
{
    /// <summary>
    /// The path keys of the effects every actor may show: the common effects take the keys from
    /// BaseKey on, in CommonActorEffectPrefab's order.
    /// </summary>
    public static class CommonActorEffectPath
    {
        public const int BaseKey = 559000;

        private static Dictionary<CommonActorEffectPrefab, int> _paths;

        public static int EffectPath(CommonActorEffectPrefab prefab)
        {
            return BaseKey + (int)prefab;
        }

        /// <summary>
        /// Every common effect with its path key (the assets load them all before a fight).
        /// </summary>
        public static Dictionary<CommonActorEffectPrefab, int> GetEffectPaths()
        {
            if (_paths == null)
            {
                _paths = new Dictionary<CommonActorEffectPrefab, int>();
                foreach (CommonActorEffectPrefab prefab in System.Enum.GetValues(typeof(CommonActorEffectPrefab)))
                {
                    _paths[prefab] = EffectPath(prefab);
                }
            }
            return _paths;
        }
    }
}
