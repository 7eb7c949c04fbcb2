/*
 * The follower the model puts on each dress-up effect, to keep the effect on a bone of the model's
 * skeleton. It is spine-unity's BoneFollower: the model gives it the skeleton and the bone's name.
 */
using Spine.Unity;

public class BoneFollowerEx : BoneFollower
{
}
