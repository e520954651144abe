/*
 * Picks and plays a footstep sound for the surface under the character. Awake flattens the
 * inspector list of terrain texture indices into a lookup from texture index to clip. On each
 * footstep callback it reads the first ground collider the ThirdPersonCharacter is touching and
 * checks that collider's FootstepSurface type. Terrain gets its clip through the texture lookup,
 * while wood and stone get their fixed clips. It then randomizes the pitch and plays the clip
 * through the required AudioSource. Nothing plays while no ground collider is active or the
 * collider has no FootstepSurface.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace APoM
{
    [RequireComponent(typeof(AudioSource))]
    public class FootstepAudioManager : MonoBehaviour
    {
        [SerializeField]
        public AudioClip _footstepWoodAudioClip;

        [SerializeField]
        public AudioClip _footstepStoneAudioClip;

        [Header("External References")]
        [SerializeField]
        public ThirdPersonCharacter _thirdPersonCharacter;

        [Header("Parameters")]
        [SerializeField]
        public List<TerrainTextureInfo> _terrainTextureInfoList = new List<TerrainTextureInfo>();
        [SerializeField]
        public Vector2 _randomPitchRange = Vector2.zero;

        /// <summary>
        /// Filled once in Awake. Keys are terrain texture indices, so several indices may share one
        /// clip.
        /// </summary>
        private SortedDictionary<int, AudioClip> m_texIndexToAudioClip = new SortedDictionary<int, AudioClip>();


        [System.Serializable]
        public class TerrainTextureInfo
        {
            public int[] indexArray;
            public AudioClip audioClip;
        }

        private void Awake()
        {
            for (int i = 0; i < _terrainTextureInfoList.Count; ++i)
            {
                for (int j = 0; j < _terrainTextureInfoList[i].indexArray.Length; ++j)
                {
                    // Add throws ArgumentException if the same texture index appears twice
                    // anywhere in the list, and each indexArray must be non-null.
                    m_texIndexToAudioClip.Add(_terrainTextureInfoList[i].indexArray[j], _terrainTextureInfoList[i].audioClip);
                }
            }
        }

        private void OnFootstepCb()
        {
            if (_thirdPersonCharacter.ActiveGroundColliders.Count > 0)
            {
                // Only the first ground contact counts, even when the character stands across two
                // surfaces.
                FootstepSurface footstepSurface = _thirdPersonCharacter.ActiveGroundColliders[0].gameObject.GetComponent<FootstepSurface>();
                if (footstepSurface != null)
                {
                    switch (footstepSurface.FootstepSurfaceType)
                    {
                        case FootstepSurface.footstep_surface_type.FOOTSTEP_SURFACE_TERRAIN:
                            // The indexer throws KeyNotFoundException when the main texture at
                            // this position has no entry from Awake.
                            GetComponent<AudioSource>().clip = m_texIndexToAudioClip[TerrainSurfaceUtils.GetMainTexture(transform.position)];
                            break;

                        case FootstepSurface.footstep_surface_type.FOOTSTEP_SURFACE_WOOD:
                            GetComponent<AudioSource>().clip = _footstepWoodAudioClip;
                            break;

                        case FootstepSurface.footstep_surface_type.FOOTSTEP_SURFACE_STONE:
                            GetComponent<AudioSource>().clip = _footstepStoneAudioClip;
                            break;
                    }
                    // A surface type not matched above leaves whatever clip the source already
                    // holds, and that clip is still played. Pitch is drawn between x and y of
                    // _randomPitchRange.
                    GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(_randomPitchRange.x, _randomPitchRange.y);
                    GetComponent<AudioSource>().Play();
                }
            }
        }
    }
}
