// Stand-in for the Spine runtime's skeleton model (SkeletonData, Skeleton, Skin, Slot, Attachment, Animation):
// animations, skins, slots and attachments are kept by name; nothing is posed or drawn.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Spine
{
    public enum MixBlend { Replace }
    public enum MixDirection { In }

    /// A list Spine exposes for its collections; here only adding and enumerating.
    public class ExposedList<T> : IEnumerable<T>
    {
        readonly List<T> items = new List<T>();
        internal int Count => items.Count;
        internal void Add(T item) => items.Add(item);
        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    /// A user event keyed in an animation. The stand-in's animations carry none, so none is ever raised.
    public class Event { }

    public class Animation
    {
        internal readonly bool bound; // found in a skeleton's data (false: named by a reference asset alone)
        internal Animation(string name, float duration, bool bound = true) { Name = name; Duration = duration; this.bound = bound; }
        public string Name { get; }
        public float Duration { get; }
        /// Poses the skeleton at `time`: the stand-in has no timelines, so nothing changes and no event is added.
        public void Apply(Skeleton skeleton, float lastTime, float time, bool loop, ExposedList<Event> events, float alpha, MixBlend blend, MixDirection direction) { }
        public override string ToString() => Name;
    }

    public class Attachment
    {
        internal Attachment(string name) { Name = name; }
        internal string Name { get; }
        public override string ToString() => Name;
    }

    public class Skin
    {
        readonly Dictionary<(int, string), Attachment> attachments = new Dictionary<(int, string), Attachment>();
        public Skin(string name) { Name = name; }
        internal string Name { get; }
        public void SetAttachment(int slotIndex, string name, Attachment attachment) => attachments[(slotIndex, name)] = attachment;
        /// Adds the other skin's attachments to this one (the other skin is left as it is).
        public void AddSkin(Skin skin) { foreach (var a in skin.attachments) attachments[a.Key] = a.Value; }
        internal Attachment GetAttachment(int slotIndex, string name) => attachments.TryGetValue((slotIndex, name), out var a) ? a : null;
        public override string ToString() => Name;
    }

    public class SlotData
    {
        internal SlotData(int index, string name, string attachmentName) { Index = index; Name = name; AttachmentName = attachmentName; }
        internal int Index { get; }
        public string Name { get; }
        /// The attachment the slot shows in the setup pose (null: none).
        internal string AttachmentName { get; }
    }

    public class Slot
    {
        internal Slot(SlotData data) { Data = data; }
        public SlotData Data { get; }
        public Attachment Attachment { get; internal set; }
        public override string ToString() => Data.Name;
    }

    /// What a scene builder gave for a skeleton. Each list the builder left empty is open: any animation name is
    /// accepted with a duration of 1 s, any skin name makes an empty skin, any attachment name is found.
    public class SkeletonData
    {
        internal readonly List<Animation> animations = new List<Animation>();
        internal readonly List<Skin> skins = new List<Skin>();
        internal readonly List<SlotData> slots = new List<SlotData>();
        internal bool strictAnimations, strictSkins, strictAttachments;
        internal readonly Skin defaultSkin = new Skin("default");

        internal Animation FindAnimation(string name)
        {
            var a = animations.Find(x => x.Name == name);
            if (a == null && !strictAnimations && name != null) animations.Add(a = new Animation(name, 1f));
            return a;
        }
        internal Skin FindSkin(string name)
        {
            if (name == "default") return defaultSkin;
            var s = skins.Find(x => x.Name == name);
            if (s == null && !strictSkins && name != null) skins.Add(s = new Skin(name));
            return s;
        }
    }

    public class Skeleton
    {
        public Skeleton(SkeletonData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            foreach (var sd in data.slots) Slots.Add(new Slot(sd));
            SetSlotsToSetupPose();
        }
        internal SkeletonData Data { get; }
        public ExposedList<Slot> Slots { get; } = new ExposedList<Slot>();
        public Skin Skin { get; private set; }

        public void SetSkin(string skinName)
        {
            var skin = Data.FindSkin(skinName);
            if (skin == null) throw new ArgumentException("Skin not found: " + skinName, nameof(skinName));
            SetSkin(skin);
        }

        /// As Spine documents it: a slot keeps the new skin's attachment of the same name where the old skin's was
        /// shown; with no old skin, each slot's setup attachment is taken from the new skin.
        public void SetSkin(Skin newSkin)
        {
            if (newSkin == Skin) return;
            if (newSkin != null)
            {
                int i = 0;
                foreach (var slot in Slots)
                {
                    string name = Skin != null ? slot.Attachment?.Name : slot.Data.AttachmentName;
                    bool fromOld = Skin == null || (name != null && Skin.GetAttachment(i, name) == slot.Attachment);
                    var a = name != null && fromOld ? newSkin.GetAttachment(i, name) : null;
                    if (a != null) slot.Attachment = a;
                    i++;
                }
            }
            Skin = newSkin;
        }

        public void SetToSetupPose() => SetSlotsToSetupPose();
        public void SetSlotsToSetupPose()
        {
            foreach (var slot in Slots)
                slot.Attachment = slot.Data.AttachmentName == null ? null : GetAttachment(slot.Data.Index, slot.Data.AttachmentName);
        }

        public int FindSlotIndex(string slotName)
        {
            int i = 0;
            foreach (var slot in Slots) { if (slot.Data.Name == slotName) return i; i++; }
            return -1;
        }

        /// From the skin, then the default skin; where the builder listed no attachments, every name is found.
        public Attachment GetAttachment(int slotIndex, string attachmentName)
        {
            if (slotIndex < 0 || attachmentName == null) return null;
            var a = Skin?.GetAttachment(slotIndex, attachmentName) ?? Data.defaultSkin.GetAttachment(slotIndex, attachmentName);
            if (a == null && !Data.strictAttachments) Data.defaultSkin.SetAttachment(slotIndex, attachmentName, a = new Attachment(attachmentName));
            return a;
        }

        public void SetAttachment(string slotName, string attachmentName)
        {
            int i = FindSlotIndex(slotName);
            if (i < 0)
            {
                if (Data.slots.Count > 0) throw new ArgumentException("Slot not found: " + slotName, nameof(slotName));
                i = Slots.Count; // no slots were given: the slot is made on first use
                Slots.Add(new Slot(new SlotData(i, slotName, null)));
            }
            Attachment a = null;
            if (attachmentName != null)
            {
                a = GetAttachment(i, attachmentName);
                if (a == null) throw new ArgumentException("Attachment not found: " + attachmentName + ", for slot: " + slotName, nameof(attachmentName));
            }
            foreach (var slot in Slots) if (slot.Data.Index == i) slot.Attachment = a;
        }
    }
}
