/*
 * Each setter swaps the whole LightmapSettings.lightmaps array for one LightmapData per texture of
 * the chosen set, with the texture as its colour map. Awake publishes the instance. Start sets the
 * bright set and subscribes to GameController's clear event, so every round end or player death
 * returns the scene to bright.
 */
using System;
using UnityEngine;

namespace ValviTia.Anomalie
{
    /// <summary>
    /// Swaps the scene's lightmaps between a bright and a dark set; every round starts bright.
    /// </summary>
    public class LightmapSwitcher : MonoBehaviour
    {
        public static LightmapSwitcher Instance;

        [SerializeField]
        private Texture2D[] brightLightmaps;

        [SerializeField]
        private Texture2D[] darkLightmaps;

        private void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            SetBright();
            // GameController.Instance is already set here because that controller assigns it in
            // Awake, which runs before any Start.
            GameController.Instance.onClearAnomalien += OnClearAnomalien;
        }

        private void OnClearAnomalien(object sender, EventArgs e)
        {
            SetBright();
        }

        public void SetBright()
        {
            LightmapSettings.lightmaps = Array.ConvertAll(brightLightmaps, lightmap => new LightmapData { lightmapColor = lightmap });
        }

        public void SetDark()
        {
            LightmapSettings.lightmaps = Array.ConvertAll(darkLightmaps, lightmap => new LightmapData { lightmapColor = lightmap });
        }
    }
}
