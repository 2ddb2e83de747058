// Stand-in for Spine's Skeleton and Skin (Spine): keeps the skin set by name; poses nothing.
namespace Spine
{
    public class Skin
    {
        public string Name { get; }

        public Skin(string name)
        {
            Name = name;
        }
    }

    public class Skeleton
    {
        public Skin Skin { get; set; }

        public void SetSkin(string skinName)
        {
            Skin = skinName == null ? null : new Skin(skinName);
        }

        public void SetSlotsToSetupPose()
        {
        }
    }
}
