// Stand-in for spine-unity (SkeletonDataAsset, AnimationReferenceAsset, SkeletonRenderer, SkeletonAnimation,
// SkeletonGraphic, BoneFollower, SpineSkin): components that advance their AnimationState each frame; draw nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    /// Skeleton data as a scene builder gives it (in place of an exported skeleton file).
    public class SkeletonDataAsset : ScriptableObject
    {
        [Serializable] public class AnimationInfo { public string name; public float duration = 1f; }
        [Serializable] public class SlotInfo { public string name; public string setupAttachment; }
        [Serializable] public class AttachmentInfo { public string skin = "default"; public string slot; public string name; }

        /// Animations with their durations. Empty: any name is accepted, lasting 1 s. Listed: another name throws.
        public List<AnimationInfo> animations = new List<AnimationInfo>();
        /// Skin names. Empty: any name makes an empty skin. Listed: another name throws.
        public List<string> skins = new List<string>();
        /// Slots in draw order, each with the attachment it shows in the setup pose. Empty: slots are made on first use.
        public List<SlotInfo> slots = new List<SlotInfo>();
        /// Which attachments each skin ("default" for all skins) holds. Empty: every attachment name is found.
        public List<AttachmentInfo> attachments = new List<AttachmentInfo>();

        SkeletonData data;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (data != null) return data;
            data = new SkeletonData
            {
                strictAnimations = animations.Count > 0,
                strictSkins = skins.Count > 0,
                strictAttachments = attachments.Count > 0,
            };
            foreach (var a in animations) data.animations.Add(new Animation(a.name, a.duration));
            foreach (var s in skins) data.skins.Add(new Skin(s));
            for (int i = 0; i < slots.Count; i++)
                data.slots.Add(new SlotData(i, slots[i].name, string.IsNullOrEmpty(slots[i].setupAttachment) ? null : slots[i].setupAttachment));
            foreach (var a in attachments)
            {
                int slot = data.slots.FindIndex(s => s.Name == a.slot);
                var skin = data.FindSkin(a.skin);
                if (slot < 0 || skin == null) throw new ArgumentException("Attachment " + a.name + ": no slot " + a.slot + " or skin " + a.skin);
                skin.SetAttachment(slot, a.name, new Attachment(a.name));
            }
            return data;
        }

        /// The data a skeleton component uses: its asset's, else an open one of its own.
        internal static SkeletonData Of(SkeletonDataAsset asset) => asset != null ? asset.GetSkeletonData(false) : new SkeletonData();
    }

    /// One animation named in the editor: `animationName` (else the asset's own name), looked up in
    /// `skeletonDataAsset` if a builder set one, else taken as a 1 s animation of that name.
    public class AnimationReferenceAsset : ScriptableObject
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string animationName;
        Animation animation;

        public Animation Animation
        {
            get
            {
                if (animation != null) return animation;
                string n = string.IsNullOrEmpty(animationName) ? name : animationName;
                return animation = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(true).FindAnimation(n) : new Animation(n, 1f, false);
            }
        }

        public static implicit operator Animation(AnimationReferenceAsset asset) => ReferenceEquals(asset, null) ? null : asset.Animation;
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName = "default";
        public bool pmaVertexColors = true;
        internal bool valid;
        Skeleton m_Skeleton;

        public Skeleton skeleton { get { Initialize(false); return m_Skeleton; } set { Initialize(false); m_Skeleton = value; } }
        public Skeleton Skeleton => skeleton;

        /// Builds the skeleton from the data (and, for SkeletonAnimation, a new AnimationState); again only if `overwrite`.
        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            valid = true;
            m_Skeleton = NewSkeleton(SkeletonDataAsset.Of(skeletonDataAsset), initialSkinName);
        }

        internal static Skeleton NewSkeleton(SkeletonData data, string skin)
        {
            var s = new Skeleton(data);
            if (!string.IsNullOrEmpty(skin) && skin != "default") s.SetSkin(skin);
            return s;
        }

        void Awake() => Initialize(false);
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        /// The animation played on track 0 from the start (a builder sets it like the inspector's field).
        [SerializeField] string _animationName;
        public bool loop;
        public float timeScale = 1f;
        AnimationState m_State;

        public AnimationState AnimationState { get { Initialize(false); return m_State; } }
        public AnimationState state => AnimationState;

        /// The name of the animation on track 0 (null if none); setting it plays it there with `loop`.
        public string AnimationName
        {
            get => AnimationState.GetCurrent(0)?.Animation.Name;
            set
            {
                _animationName = value;
                if (!valid) return;
                if (string.IsNullOrEmpty(value)) m_State.ClearTrack(0);
                else m_State.SetAnimation(0, value, loop);
            }
        }

        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            base.Initialize(overwrite);
            m_State = new AnimationState(skeleton.Data);
            if (!string.IsNullOrEmpty(_animationName)) m_State.SetAnimation(0, _animationName, loop);
        }

        void Update() => Update(Time.deltaTime);

        /// Advances the animations by `deltaTime` seconds (times timeScale).
        public void Update(float deltaTime)
        {
            if (!valid) return;
            m_State.Update(deltaTime * timeScale);
            m_State.Apply(skeleton);
        }
    }

    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName = "default";
        public string startingAnimation;
        public bool startingLoop;
        bool valid;
        Skeleton m_Skeleton;
        AnimationState m_State;

        public Skeleton Skeleton { get { Initialize(false); return m_Skeleton; } }
        public AnimationState AnimationState { get { Initialize(false); return m_State; } }

        public void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            valid = true;
            var data = SkeletonDataAsset.Of(skeletonDataAsset);
            m_Skeleton = SkeletonRenderer.NewSkeleton(data, initialSkinName);
            m_State = new AnimationState(data);
            if (!string.IsNullOrEmpty(startingAnimation)) m_State.SetAnimation(0, startingAnimation, startingLoop);
        }

        void Update()
        {
            Initialize(false);
            m_State.Update(Time.deltaTime);
            m_State.Apply(m_Skeleton);
        }
    }

    /// Keeps its object on a bone of a skeleton. The stand-in's skeletons have no bone positions, so it follows
    /// the skeleton's own object (x and y; its own z stays).
    public class BoneFollower : MonoBehaviour
    {
        public SkeletonRenderer skeletonRenderer;
        public string boneName;

        public SkeletonRenderer SkeletonRenderer { get => skeletonRenderer; set => skeletonRenderer = value; }

        public bool SetBone(string name)
        {
            boneName = name;
            return true;
        }

        public void LateUpdate()
        {
            if (skeletonRenderer == null || string.IsNullOrEmpty(boneName)) return;
            var p = skeletonRenderer.transform.position;
            transform.position = new Vector3(p.x, p.y, transform.position.z);
        }
    }

    /// Marks a string field as a skin name of the skeleton data in field `dataField` (an editor aid).
    public class SpineSkin : PropertyAttribute
    {
        public string dataField = "";
    }
}
