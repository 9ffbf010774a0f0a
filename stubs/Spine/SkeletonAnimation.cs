// Stand-in for spine-unity's components and assets (SkeletonAnimation, SkeletonGraphic, SkeletonDataAsset, ...): plain, no rendering.
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Spine.Unity
{
    // The asset file (<name>_SkeletonData.asset under Resources) is plain JSON naming the skeleton's
    // animations and their durations in seconds, e.g. {"animations":{"idle":1.0,"attack1":0.8}}. An empty
    // file is an asset without its skeleton source: GetSkeletonData gives null, as Spine does then.
    public class SkeletonDataAsset : UnityEngine.Object
    {
        private SkeletonData m_skeletonData;

        internal override void OnAssetLoaded(string file)
        {
            try
            {
                string text = File.ReadAllText(file);
                if (string.IsNullOrWhiteSpace(text))
                {
                    return;
                }
                var data = new SkeletonData();
                JObject json = JObject.Parse(text);
                if (json["animations"] is JObject animations)
                {
                    foreach (JProperty p in animations.Properties())
                    {
                        data.Animations.Add(new Animation(p.Name, (float)p.Value));
                    }
                }
                m_skeletonData = data;
            }
            catch (Exception e)
            {
                Debug.LogError("SkeletonDataAsset " + file + ": " + e.Message);
            }
        }

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (m_skeletonData == null && !quiet)
            {
                Debug.LogError("SkeletonDataAsset " + name + " has no skeleton data.");
            }
            return m_skeletonData;
        }
    }

    public class SpineAtlasAsset : UnityEngine.Object
    {
    }

    public class AnimationReferenceAsset : UnityEngine.Object
    {
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        [NonSerialized] public Spine.AnimationState state;
        [NonSerialized] private Skeleton m_skeleton;

        public Spine.AnimationState AnimationState
        {
            get { return state; }
        }

        public Skeleton Skeleton
        {
            get { return m_skeleton; }
        }

        public static SkeletonAnimation NewSkeletonAnimationGameObject(SkeletonDataAsset skeletonDataAsset)
        {
            // This stub adds only the SkeletonAnimation component; spine-unity's helper also puts
            // a MeshFilter and a MeshRenderer on the new object.
            var go = new GameObject("New Spine GameObject");
            var skeletonAnimation = go.AddComponent<SkeletonAnimation>();
            skeletonAnimation.skeletonDataAsset = skeletonDataAsset;
            skeletonAnimation.Initialize(false);
            return skeletonAnimation;
        }

        // Builds the skeleton and a fresh animation state from the data asset; without overwrite
        // an object already built from the same data is kept as it is.
        public void Initialize(bool overwrite)
        {
            SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : null;
            if (!overwrite && m_skeleton != null && m_skeleton.data == data)
            {
                return;
            }
            if (data == null)
            {
                m_skeleton = null;
                state = null;
                return;
            }
            m_skeleton = new Skeleton(data);
            state = new Spine.AnimationState(new AnimationStateData(data));
        }

        private void Awake()
        {
            if (skeletonDataAsset != null)
            {
                Initialize(false);
            }
        }

        private void Update()
        {
            if (state != null)
            {
                state.Update(Time.deltaTime);
            }
        }
    }

    public class SkeletonGraphic : UnityEngine.UI.Graphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        [NonSerialized] private Spine.AnimationState m_state;
        [NonSerialized] private SkeletonData m_data;

        public Spine.AnimationState AnimationState
        {
            get
            {
                SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : null;
                if (data != m_data)
                {
                    m_data = data;
                    m_state = data != null ? new Spine.AnimationState(new AnimationStateData(data)) : null;
                }
                return m_state;
            }
        }

        private void Update()
        {
            if (m_state != null)
            {
                m_state.Update(Time.deltaTime);
            }
        }
    }
}
