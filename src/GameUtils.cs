/*
 * Static helpers shared across the game for Unity scene objects: recursive collider and particle
 * toggles, file-to-texture loading, coordinate conversion between world and local spaces, string
 * parsing, touch and click wiring, sorting-order copying, and a family of DOTween animations. The
 * animations read baseline scale or rotation from DataManagerShortcuts, save it on first use if
 * absent, and scale or rotate relative to it, so repeated calls do not drift. Each animation tags
 * its sequence with an id, either the object itself or its hash plus a method name, and kills that
 * id first, so a new call replaces the previous run of the same kind. saveCurrentPropertys
 * refreshes that baseline. The only static mutable state is the last voice key used by playVoice.
 */
using DG.Tweening;
using LBLibraryUnityContainerCore.ContainerCoreMain.Runtime.I18N;
using System;
using System.Collections.Generic;
using System.Globalization;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Random = System.Random;

public class GameUtils : MonoBehaviour
{
		/// <summary>
		/// Key of the last sound started by playVoice; it is kept after the sound ends and is only
		/// used to ask whether that sound is still playing.
		/// </summary>
		public static string s_playingVoice = "";
		
		// Use this for initialization
		void Start ()
		{
		}
		
		// Update is called once per frame
		void Update ()
		{
		}
		
		/// <summary>
		/// Writes to one fixed file name in the temporary folder, so each call overwrites the image
		/// saved by the previous call and returns the same path.
		/// </summary>
		public static string saveTexture2dToDisk(Texture2D texture)
		{
				string fullPath = WJUtils.GetTemporaryFolderPath()+ "p003_temp.png";
				WJUtils.SaveTextureToDisk(texture, fullPath);
				return fullPath;
		}
		
		/// <summary>
		/// Walks every descendant depth-first and sets each BoxCollider found; the collider on
		/// parent itself is left unchanged, for that use SetBoxcolliderEnable.
		/// </summary>
		public static void setAllBoxcollidderEnable(GameObject parent, bool _isEnable)
		{
				if (parent == null)
				{
						return;
				}
		 
				foreach (Transform child in parent.transform)
				{
						if (child != null)
						{
								var childObject = child.gameObject;
								BoxCollider boxCollider = childObject.GetComponent<BoxCollider>();
								if (boxCollider != null)
								{
										boxCollider.enabled = _isEnable;
								}
								// Recurse whether or not this child had a collider, so colliders
								// nested under collider-less nodes are still reached.
								setAllBoxcollidderEnable(childObject , _isEnable);
						}
				}      
		}
		
		/// <summary>
		/// Same depth-first walk as setAllBoxcollidderEnable; a ParticleSystem on parent itself is
		/// not played, only those on descendants.
		/// </summary>
		public static void playChildParticleSystem(GameObject parent)
		{
				if (parent == null)
				{
						return;
				}
		
				foreach (Transform child in parent.transform)
				{
						if (child != null)
						{
								var childObject = child.gameObject;
								var particleSystem = childObject.GetComponent<ParticleSystem>();
								if (particleSystem != null)
								{
										particleSystem.Play();
								}
								playChildParticleSystem(childObject);
						}
				}
		}
		
		/// <summary>
		/// Sentinel returned by the Location2World overloads without a point argument when given a
		/// null object, since Vector3 cannot be null.
		/// </summary>
		protected static Vector3 s_errVector3 = new Vector3(-9999, -9999, -9999);
		public static Vector3 ErrVector3 { get { return s_errVector3; } }
		
		/// <summary>
		/// Selects which component OnlySetVectorOne overwrites.
		/// </summary>
		public enum PointType
		{
				x,
				y,
				z,
				w
		};
/// <summary>
/// Unlike setAllBoxcollidderEnable, touches only the collider on btn itself, not on its children.
/// </summary>
public static void SetBoxcolliderEnable(GameObject btn, bool _isable)
    {
        if (btn == null)
		{
			return;
		}

        BoxCollider boxCollider = btn.GetComponent<BoxCollider>();
        if (boxCollider != null)
        {
            boxCollider.enabled = _isable;
        }
    }
	
		//return the animition time length.
		public static float playSkeletonAnimation(GameObject ani,string aniName, ED_Void callback = null)
		{
			// Without a SkeletonAnimation the method returns 0 and the callback is never invoked.
			SkeletonAnimation skeletonAnimation = ani.GetComponent<SkeletonAnimation>();
			
			if (skeletonAnimation == null)
			{
				return 0f;
			}
			
			// Track 0, no loop; this replaces whatever was playing on track 0.
			var trackEntry = skeletonAnimation.state.SetAnimation(0, aniName, false);
			
			// The callback is driven by a separate DOTween timer of the animation's length, not by
			// Spine events, so it still fires after that time even if another animation replaces
			// this one.
			DOTween.Sequence().AppendInterval(trackEntry.Animation.Duration).AppendCallback(() =>
			{
				if (callback != null)
				{
					callback();
				}
			});
			
			return trackEntry.Animation.Duration;
		}
		
		/// <summary>
		/// The delay runs on a DOTween sequence, so it follows DOTween's time settings rather than
		/// a coroutine; a null action is tolerated and simply skipped.
		/// </summary>
		public static void DelayToInvokeDo(Action action, float delaySeconds)
		{
				DOTween.Sequence().AppendInterval(delaySeconds).AppendCallback(() =>
		{
			if (action != null)
			{
					action();
			}
		});
		}
		
		public static void AddClickEvent(GameObject obj, Action<GameObject, UnityEngine.EventSystems.PointerEventData> callback)
		{
				if (obj == null)
				{
						return;
				}
				
				// Handlers are appended with += and never removed here, so each call adds one more
				// callback invocation per click.
				EventTriggerListener.Get(obj).OnClick += (go, data) =>
				{
						// A pointer release that ended a drag is not treated as a click.
						if (data.dragging)
						{
								return;
						}
				
						if (callback != null)
						{
								callback(go, data);
						}
				};
		}
		
		/// <summary>
		/// full path
		/// </summary>
		public static Sprite GetSprite(string filename)
		{
				// Loads a new texture from disk on every call; the sprite covers the whole texture
				// with a centered pivot.
				var texture = GetTexture(filename);

				if (!texture)
				{
						return null;
				}
        
				return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		}
		
		/// <summary>
		/// full path
		/// </summary>
		public static Texture2D GetTexture(string toFileNameFullPath)
		{
				// A missing file yields null rather than an exception, and GetSprite passes that
				// null through.
				if (!System.IO.File.Exists(toFileNameFullPath))
				{
						//目标原始图片文件不存在
						return null;
				}
               
				byte[] bytes = System.IO.File.ReadAllBytes(toFileNameFullPath);
				// The 2x2 size is only a placeholder: LoadImage resizes the texture to the decoded
				// image, and false means no mipmaps.
				var texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
				texture.LoadImage(bytes);
               
				return texture;
		}

		/// <summary>
		/// 克隆当前对象到目标对象上   oriObject 克隆对象  partent 克隆对象的目标节点
		/// return GameObject
		/// </summary>
		public static GameObject cloneToNode(GameObject oriObject, Transform partent)
		{
				if (oriObject == null)
				{
						return null;
				}

				if (partent == null)
				{
						return null;
				}
				// Instantiated without a parent first, then reparented below.
				GameObject newObj = GameObject.Instantiate(oriObject);
				//继承 oriObject的缩放
				newObj.transform.localScale = oriObject.transform.localScale;
				//设置父类对象
				newObj.transform.SetParent(partent);
				//设置继承位置信息的对象
				newObj.transform.position = oriObject.transform.position;

				return newObj;
		}

		//将transform 重置为  可用
		public static void ResetTransform(GameObject go)
		{
				// Sets local values only, so the object sits exactly on its parent's origin with
				// the parent's orientation and scale.
				Transform tf = go.transform;
				tf.localScale = Vector3.one;
				tf.localRotation = Quaternion.identity;
				tf.localPosition = Vector3.zero;
		}
		// 运用动画让模型呼吸
		public static void playBreathAction(GameObject obj)
		{
				if (obj == null)
				{
						return;
				}
				// The baseline is captured only the first time, so calling this again
				// mid-animation still scales around the original size rather than a tweened one.
				if (!DataManagerShortcuts.ContainsSavedLocalScale(obj))
				{
						DataManagerShortcuts.SaveCurrentLocalScale(obj);
				}

				// Kills the previous breathing loop for this object by its string id before
				// starting a new one, so loops never stack.
				DOTween.Kill(obj.GetHashCode() + "playBreathAction");

				float initScale_X = DataManagerShortcuts.GetSavedLocalScale(obj).x;
				float initScale_Y = DataManagerShortcuts.GetSavedLocalScale(obj).y;
				Sequence sequence = DOTween.Sequence();
				sequence.SetId(obj.GetHashCode() + "playBreathAction");
				// One 2-second cycle: grow to 103%, back to 100%, shrink to 97%, back to 100%,
				// each step 0.5 s; Z is forced to 1 rather than taken from the baseline.
				sequence.Append(obj.transform.DOScale(new Vector3(initScale_X * 1.03f, initScale_Y * 1.03f, 1.0f), 0.5f).SetEase(Ease.Linear));
				sequence.Append(obj.transform.DOScale(new Vector3(initScale_X * 1.0f, initScale_Y * 1.0f, 1.0f), 0.5f).SetEase(Ease.Linear));
				sequence.Append(obj.transform.DOScale(new Vector3(initScale_X * 0.97f, initScale_Y * 0.97f, 1.0f), 0.5f).SetEase(Ease.Linear));
				sequence.Append(obj.transform.DOScale(new Vector3(initScale_X * 1.0f, initScale_Y * 1.0f, 1.0f), 0.5f).SetEase(Ease.Linear));
				// -1 loops forever; only a later kill by this id or by the object stops it.
				sequence.SetLoops(-1);
				sequence.SetEase(Ease.Linear);
		}

		/// <summary>
		/// Builds the same animation under the same id as playBreathAction, so a call to either one
		/// replaces a running loop started by the other.
		/// </summary>
		public static void playBreathAction2(GameObject obj)
		{
				if (obj == null)
				{
						return;
				}
				if (!DataManagerShortcuts.ContainsSavedLocalScale(obj))
				{
						DataManagerShortcuts.SaveCurrentLocalScale(obj);
				}

				DOTween.Kill(obj.GetHashCode() + "playBreathAction");

				float initScale_X = DataManagerShortcuts.GetSavedLocalScale(obj).x;
				float initScale_Y = DataManagerShortcuts.GetSavedLocalScale(obj).y;
				Sequence sequence = DOTween.Sequence();
				sequence.SetId(obj.GetHashCode() + "playBreathAction");
				sequence.Append(obj.transform.DOScale(new Vector3(initScale_X * 1.03f, initScale_Y * 1.03f, 1.0f), 0.5f).SetEase(Ease.Linear));
				sequence.Append(obj.transform.DOScale(new Vector3(initScale_X * 1.0f, initScale_Y * 1.0f, 1.0f), 0.5f).SetEase(Ease.Linear));
				sequence.Append(obj.transform.DOScale(new Vector3(initScale_X * 0.97f, initScale_Y * 0.97f, 1.0f), 0.5f).SetEase(Ease.Linear));
				sequence.Append(obj.transform.DOScale(new Vector3(initScale_X * 1.0f, initScale_Y * 1.0f, 1.0f), 0.5f).SetEase(Ease.Linear));
				sequence.SetLoops(-1);
				sequence.SetEase(Ease.Linear);
		}
		// 运用动画让模型来回旋转.
		public static void playTipAction(GameObject obj, bool repeat = true)
		{
				if (obj == null)
				{
						return;
				}
				// The first saved rotation becomes the rest pose that every later call snaps back
				// to.
				if (!DataManagerShortcuts.ContainsSavedRotation(obj))
				{
						DataManagerShortcuts.SaveCurrentRotation(obj);
				}
				//这里直接杀死对象的动作,防止冲突
				DOTween.Kill(obj);

				// Snapping to the saved world rotation before adding relative rotations keeps the
				// wiggle centered on the rest pose even if the previous run was interrupted
				// mid-swing.
				obj.transform.rotation = DataManagerShortcuts.GetSavedRotation(obj);
				Sequence swing = DOTween.Sequence();
				// Relative steps: +8, then four times (-16, +16), then -8, so the object swings
				// between +8 and -8 degrees about its rest angle and ends exactly at it; one pass
				// lasts 10 x 0.11 = 1.1 s.
				swing.Append(obj.transform.DORotate(new Vector3(0, 0, -16), 0.11f, RotateMode.LocalAxisAdd));
				swing.Append(obj.transform.DORotate(new Vector3(0, 0, 16), 0.11f, RotateMode.LocalAxisAdd));
				swing.SetLoops(4);
				swing.SetEase(Ease.Linear);

				Sequence tipAction = DOTween.Sequence();
				tipAction.SetId(obj);
				tipAction.Append(obj.transform.DORotate(new Vector3(0, 0, 8), 0.11f, RotateMode.LocalAxisAdd));
				tipAction.Append(swing);
				tipAction.Append(obj.transform.DORotate(new Vector3(0, 0, -8), 0.11f, RotateMode.LocalAxisAdd));
				tipAction.SetEase(Ease.Linear);
				if (repeat)
				{
						// Yoyo replays the pass backwards on alternate loops; with repeat false it
						// plays once.
						tipAction.SetLoops(-1, LoopType.Yoyo);
				}
		}
	
		public static void playBreathTipAction(GameObject obj, bool repeat = true)
		{
				if (obj == null)
				{
						return;
				}
				//这里直接杀死对象的动作,防止冲突
				DOTween.Kill(obj);

				// Reads the scale saved earlier, for example by saveCurrentPropertys,
				// playBreathAction or playBounceAction; unlike those, this method does not save
				// one itself.
				float initScale_X = DataManagerShortcuts.GetSavedLocalScale(obj).x;
				float initScale_Y = DataManagerShortcuts.GetSavedLocalScale(obj).y;

				Sequence seq = DOTween.Sequence();
				seq.SetId(obj);
				// Stronger breathing than playBreathAction: 110%, 100%, 90%, 100%, 0.5 s each,
				// looping forever with Z forced to 1.
				seq.Append(obj.transform.DOScale(new Vector3(initScale_X * 1.1f, initScale_Y * 1.1f, 1f), 0.5f).SetEase(Ease.Linear));
				seq.Append(obj.transform.DOScale(new Vector3(initScale_X * 1f, initScale_Y * 1f, 1f), 0.5f).SetEase(Ease.Linear));
				seq.Append(obj.transform.DOScale(new Vector3(initScale_X * 0.9f, initScale_Y * 0.9f, 1f), 0.5f).SetEase(Ease.Linear));
				seq.Append(obj.transform.DOScale(new Vector3(initScale_X * 1f, initScale_Y * 1f, 1f), 0.5f).SetEase(Ease.Linear));
				seq.SetLoops(-1);
				seq.SetEase(Ease.Linear);
		}

		/// <summary>
		/// Vector4 is a struct, so only the returned copy carries the change and the caller must
		/// assign it back.
		/// </summary>
		public static Vector4 OnlySetVectorOne(float f, Vector4 old, PointType t = PointType.x)
		{
				switch (t)
				{
				case PointType.x:
						old.x = f;
						break;
				case PointType.y:
						old.y = f;
						break;
				case PointType.z:
						old.z = f;
						break;
				case PointType.w:
						old.w = f;
						break;
				default:
						break;
				}
				return old;
		}

		/// <summary>
	     /// 世界坐标点 转 节点东西节点上的坐标点  self-是否节点自身坐标系
	     /// return 节点坐标系下的坐标点
	     /// </summary>
		public static Vector3 World2Location(GameObject obj, Vector3 world, bool self = false)
		{
				// A destroyed or null object returns the input unchanged instead of failing.
				if (!obj)
				{
						return world;
				}

				return World2Location(obj.transform, world, self);
		}
		public static Vector3 World2Location(Transform tf, Vector3 world, bool self = false)
		{
				if (!tf)
				{
						return world;
				}

				// self = true gives the point in tf's own local space; otherwise it gives it in
				// the parent's space, the same space as tf.localPosition.
				if (self)
				{
						
						return tf.worldToLocalMatrix.MultiplyPoint(world);
				}
				else
				{
						if (tf.parent)
						{
								return tf.parent.worldToLocalMatrix.MultiplyPoint(world);
						}
						else
						{
								// A root object's parent space is world space, so the point is
								// returned as is.
								return world;
						}
				}
		}

		/// <summary>
	     /// 将节点上的坐标点转化为  世界坐标点  locationPosition本地转世界  self-是否节点自身坐标系
	     /// return 世界坐标系下的坐标
	     /// </summary>
		public static Vector3 Location2World(GameObject obj)
		{
				if (!obj)
				{
						return ErrVector3;
				}

				return Location2World(obj.transform);
		}


		/// <summary>
		/// Rebuilds the world position from the parent's matrix and localPosition, giving the same
		/// result as tf.position; a null transform yields the ErrVector3 sentinel.
		/// </summary>
		public static Vector3 Location2World(Transform tf)
		{
				if (!tf)
				{
						return ErrVector3;
				}

				if (tf.parent)
				{
						return tf.parent.localToWorldMatrix.MultiplyPoint(tf.localPosition);
				}
				else
				{
						return tf.position;
				}
		}

	public static void moveScroll(Scrollbar bar, float fValue, float time, float delayTime = 0, ED_Void callback = null)
		{
				if (bar == null)
				{
						return;
				}
				// Whatever is registered under bar is killed first so a new scroll can start from
				// the bar's current value.
				DOTween.Kill(bar);
				Sequence sequence = DOTween.Sequence();
				sequence.AppendInterval(delayTime);
				// Tweens bar.value through a getter and setter from its value at the moment the
				// sequence reaches this step, that is after the delay, to fValue over time
				// seconds.
				sequence.Append(DOTween.To(() => bar.value, x => bar.value = x, fValue, time));
				sequence.AppendCallback(() =>
				{
						if (callback != null)
						{
								callback();
						}
				});
		}
		public static Vector3 Location2World(GameObject obj, Vector3 locationPosition, bool self = false)
		{
				// Counterpart of World2Location: a null object returns the point unchanged.
				if (obj)
				{
						return Location2World(obj.transform, locationPosition, self);
				}
				return locationPosition;
		}

		public static Vector3 Location2World(Transform tf, Vector3 locationPostion, bool self = false)
		{
				if (tf)
				{
						// self = true treats the point as local to tf; otherwise as local to the
						// parent, such as a localPosition value.
						if (self)
						{
								return tf.localToWorldMatrix.MultiplyPoint(locationPostion);
						}
						else
						{
								if (tf.parent)
								{
										return tf.parent.localToWorldMatrix.MultiplyPoint(locationPostion);
								}
						}
				}

				// Reached for a null transform and for self false on a root object, where local
				// and world coordinates coincide.
				return locationPostion;
		}

		/// <summary>
		/// 运用动画将模型从屏幕外推进屏幕内
		/// </summary>
		/// <param name="obj">模型</param>
		public static void MoveIn(GameObject obj, Vector3 objPos)
		{
				// Tweens the world position over 1 s; OutBack overshoots the target slightly
				// before settling. No previous tween is killed, so overlapping calls fight over
				// the position.
				Sequence sequence = DOTween.Sequence();
				sequence.Append(obj.transform.DOMove(objPos, 1f, false).SetEase(Ease.OutBack));
		}

		/// <summary>
		/// 运用动画将模型推到屏幕外
		/// </summary>
		/// <param name="obj">模型</param>
		public static void MoveOut(GameObject obj, Vector3 objPos)
		{
				// InBack first pulls slightly backwards, then accelerates to the target over 1 s.
				Sequence sequence = DOTween.Sequence();
				sequence.Append(obj.transform.DOMove(objPos, 1.0f, false).SetEase(Ease.InBack));
		}

		/// <summary>
		/// string(123.1,232.1,232.2) to vector3
		/// </summary>
		public static Vector3 String2Vector3(string vector3Str)
		{
				// Only curly braces are removed; "{1.5,2,-3}" becomes "1.5,2,-3" and parses to
				// (1.5, 2, -3). Fewer than three parts throws, extra parts are ignored.
				vector3Str = vector3Str.Replace("{", "").Replace("}", "");
				string[] sArray = vector3Str.Split(',');
				// InvariantCulture makes "." the decimal separator regardless of device locale.
				var x = float.Parse(sArray[0], CultureInfo.InvariantCulture);
				var y = float.Parse(sArray[1], CultureInfo.InvariantCulture);
				var z = float.Parse(sArray[2], CultureInfo.InvariantCulture);
				return new Vector3(x, y, z);
		}

		/// <summary>
		/// string(123.1,232.1)to vector2
		/// </summary>
		public static Vector2 String2Vector2(string vector2Str)
		{
				// Same format as String2Vector3 with two parts, e.g. "{4,0.5}" gives (4, 0.5).
				vector2Str = vector2Str.Replace("{", "").Replace("}", "");
				string[] sArray = vector2Str.Split(',');
				var x = float.Parse(sArray[0], CultureInfo.InvariantCulture);
				var y = float.Parse(sArray[1], CultureInfo.InvariantCulture);
				return new Vector2(x, y);
		}

		/// <summary>
		/// Returns a changed copy of old with z and w untouched; the caller must store the result.
		/// </summary>
		public static Vector4 OnlySetVectorXY(float x, float y, Vector4 old)
		{
				old.x = x;
				old.y = y;
				return old;
		}

		/// <summary>
		/// True when num lies beyond reference on reference's side of zero, e.g. reference 2 and
		/// num 3, or reference -2 and num -3; reference -2 with num -1 gives false. A reference
		/// near zero, within floatEquals tolerance, always gives true.
		/// </summary>
		public static bool CompareAbs(float num, float reference)
		{
				bool bReturn = false;
				if (reference > 0 && num > reference)
				{
						bReturn = true;
				}
				else if (reference < 0 && num < reference)
				{
						bReturn = true;
				}
				else if (floatEquals(reference, 0))
				{
						bReturn = true;
				}
				return bReturn;
		}

		public static List<int> getIntList(string value)
		{
				// Turns each character into one digit, so "305" gives [3, 0, 5]; any non-digit
				// character, including a sign or space, makes int.Parse throw a FormatException.
				char[] sArray = value.ToCharArray();
				var digits = new List<int>();
				for (int i = 0; i < sArray.Length; i++)
				{
						string s = sArray[i].ToString();
						if (s == "")
						{
								s = "0";
						}
						int digit = int.Parse(s);
						digits.Add(digit);
				}
				return digits;
		}

		/// <summary>
		/// 判断数据,比较两个浮点数是否相同 放大地图时候的误差
		/// </summary>
		public static bool floatEquals(float a, float b)
		{
				// The tolerance is half the physics step; with Unity's default fixed step of 0.02
				// s it is 0.01.
				float precision = Time.fixedDeltaTime / 2;
				if (Mathf.Abs(a - b) <= precision)
				{
						return true;
				}
				return false;
		}

		public static string GetStringLastNumber(string str)
		{
				List<string> numbers = new List<string>();
				// numbers is filled in order of appearance, so the last entry is the rightmost
				// digit run; "lv12_3" yields "3", and a string without digits yields "".
				GetStringNumber(str, ref numbers);

				if (numbers.Count > 0)
				{
						return numbers[numbers.Count - 1];
				}
				else
				{
						return "";
				}
		}

		/// <summary>
		/// Collects each maximal run of consecutive digits as a string, keeping leading zeros;
		/// "a12b3" gives ["12", "3"]. The list is cleared first, so its earlier contents are lost.
		/// </summary>
		public static void GetStringNumber(string str, ref List<string> list)
		{
				list.Clear();
				int hasDigitIndex = 0;

				for (int i = 0; i < str.Length; i++)
				{
						if (Char.IsDigit(str[i]))
						{
								string addStr = "";
								addStr += str[i];
								// hasDigitIndex marks the position just after the digits consumed
								// so far in this run.
								hasDigitIndex = (i + 1);
								if (hasDigitIndex < str.Length)
								{
										for (int j = hasDigitIndex; j < str.Length; j++)
										{
												if (Char.IsDigit(str[j]))
												{
														addStr += str[j];
														hasDigitIndex = (j + 1);
														if (hasDigitIndex < str.Length)
																continue;
														else
														{
																list.Add(addStr);
																// Jumping i to the position after the run means the
																// outer loop's i++ skips the non-digit that ended
																// it, which cannot start a new number anyway.
																i = hasDigitIndex;
																hasDigitIndex = 0;
																break;
														}
												}
												else
												{
														list.Add(addStr);
														i = hasDigitIndex;
														hasDigitIndex = 0;
														break;
												}
										}
								}
								else
								{
										// A single digit on the last character is the final
										// possible run, so leaving the outer loop here loses
										// nothing.
										list.Add(addStr);
										i = hasDigitIndex;
										hasDigitIndex = 0;
										break;
								}
						}
				}
		}
		
		public static void saveCurrentPropertys(GameObject gameobject)
		{
				if (gameobject == null)
				{
						return ;
				}

				// Overwrites every saved baseline with the current transform, so later breath,
				// bounce and tip animations use this pose as their rest state.
				DataManagerShortcuts.SaveCurrentLocalScale(gameobject);
				DataManagerShortcuts.SaveCurrentLocalPosition(gameobject);
				DataManagerShortcuts.SaveCurrentLocalRotation(gameobject);
				DataManagerShortcuts.SaveCurrentPosition(gameobject);
				DataManagerShortcuts.SaveCurrentRotation(gameobject);
		}
		
		//作为一个延时播放声音的方法
		public static bool playVoice(string soundKey, float delay = 0, float minInterval = 0)
		{
				// The length check skips the initial empty key before asking whether the last
				// started voice is still playing.
				bool isPlaying = s_playingVoice.Length > 2 && ZJCommon.IsPlaySoundEffect(s_playingVoice);
				// A minInterval under 0.01 s disables the throttle; otherwise WJUtils.CanClick is
				// asked under the shared "play_voice" key.
				bool isIntervalFinished = minInterval < 0.01f || WJUtils.CanClick("play_voice", minInterval * 1.0f);

				if (!isPlaying && isIntervalFinished)
				{
						// Recorded before playing so the next call sees this voice as the one to
						// wait for; a refused request returns false and is dropped, not queued.
						s_playingVoice = soundKey;
						ZJCommon.PlaySoundEffect(s_playingVoice, delay);
						return true;
				}

				return false;
		}

		public static void playScaleRotateInAction(GameObject node, float delay = 0, ED_Void endFunc = null)
		{
				if (node == null)
				{
						return;
				}
				// The node is hidden at zero scale until the delay ends, then activated; the final
				// uniform scale of 1 replaces any previous scale.
				DOTween.Kill(node);
				node.transform.localScale = Vector3.zero;
				node.transform.Rotate(0, 0, 0);
				var sequence = DOTween.Sequence();
				sequence.SetId(node);
				// Pops to 160% while spinning 720 degrees in 0.4 s, then settles to 100% while
				// spinning another 360 degrees in 0.2 s; 1080 degrees is three full turns, so it
				// ends at its start angle 0.6 s after the delay.
				sequence.AppendInterval(delay)
				.AppendCallback(() => 
				{ 
						node.SetActive(true); 
				})
				.Append(node.transform.DOScale(1.6f, 0.4f))
				.Join(node.transform.DORotate(new Vector3(0f, 0f, 720f), 0.4f, RotateMode.LocalAxisAdd))
				.Append(node.transform.DOScale(1f, 0.2f))
				.Join(node.transform.DORotate(new Vector3(0f, 0f, 360f), 0.2f, RotateMode.LocalAxisAdd))
				.AppendCallback(() => 
				{ 
						if (endFunc != null)
						{
								endFunc();
						}
				});
		}
		
		public static float playBounceAction(GameObject node, float timeScale = 1.0f, bool playSound = false)
		{
			if (node == null)
			{
				return 0;
			}
			
			// As in playBreathAction, the first saved scale stays the baseline, so repeated
			// bounces don't accumulate.
			if (!DataManagerShortcuts.ContainsSavedLocalScale(node))
			{
				DataManagerShortcuts.SaveCurrentLocalScale(node);
			}
			float init_x = DataManagerShortcuts.GetSavedLocalScale(node).x * 1.0f;
			float init_y = DataManagerShortcuts.GetSavedLocalScale(node).y * 1.0f;

			// A bounce has its own string id, so it replaces an earlier bounce but does not stop a
			// breathing loop, which animates the same scale.
			DOTween.Kill(node.GetHashCode()+"playBounceAction");

			node.SetActive(true);
			var sequence = DOTween.Sequence();
			sequence.SetId(node.GetHashCode()+ "playBounceAction");
			// Steps of 105%, 95%, 105%, 100% taking 0.25, 0.10, 0.12 and 0.10 s, all multiplied by
			// timeScale; Z keeps its saved value.
			sequence.Append(node.transform.DOScale(new Vector3(init_x * 1.05f, init_y * 1.05f, (DataManagerShortcuts.GetSavedLocalScale(node)).z), 0.25f * timeScale));
			sequence.Append(node.transform.DOScale(new Vector3(init_x * 0.95f, init_y * 0.95f, (DataManagerShortcuts.GetSavedLocalScale(node)).z), 100.0f / 1000.0f * timeScale));
			sequence.Append(node.transform.DOScale(new Vector3(init_x * 1.05f, init_y * 1.05f, (DataManagerShortcuts.GetSavedLocalScale(node)).z), 120.0f / 1000.0f * timeScale));
			sequence.Append(node.transform.DOScale(new Vector3(init_x * 1.0f, init_y * 1.0f, (DataManagerShortcuts.GetSavedLocalScale(node)).z), 100.0f / 1000.0f * timeScale));
			
			// Returns the total length, 0.57 s at timeScale 1 or 1.14 s at timeScale 2, so callers
			// can wait for the end.
			return sequence.Duration();
		}
		
		/// <summary>
		/// 运用动画让物体晃动
		/// </summary>
		public static void playClockSwingAction(GameObject node,float duration=0.8f,int repeatTimes=1)
		{
				if (node == null)
				{
						return;
				}

				DOTween.Kill(node);

				float angle;

				var swingAction = DOTween.Sequence();
				swingAction.SetId(node);
				
				//右摆角度这里是10度
				angle = 0.0f;
				// Relative rotations +10, -20, +10 degrees take a quarter, half and quarter of
				// duration, returning to the start angle; with 0.8 s that is 0.2, 0.4 and 0.2 s.
				swingAction.Append(node.transform.DORotate(new Vector3(0, 0, angle + 10), duration / 4.0f, RotateMode.LocalAxisAdd));

				//左摆
				swingAction.Append(node.transform.DORotate(new Vector3(0, 0, angle - 20), duration / 2.0f, RotateMode.LocalAxisAdd));

				//右摆一半
				swingAction.Append(node.transform.DORotate(new Vector3(0, 0, angle + 10), duration / 4.0f, RotateMode.LocalAxisAdd));
				// repeatTimes counts whole swings; DOTween treats -1 as an endless loop.
				swingAction.SetLoops(repeatTimes);
		}
		
		public static List<T> GetRandomList<T>(List<T> inputList)
		{
				// Works on a copy, so inputList itself is left unchanged.
				T[] dts = new T[inputList.Count];
				inputList.CopyTo(dts);
				List<T> all = new List<T>();
				all.AddRange(dts);

				List<T> shuffled = new List<T>();
				// Seeded with the current millisecond, 0 to 999, so calls within the same
				// millisecond produce the same order.
				Random random = new Random(DateTime.Now.Millisecond);
				while (all.Count > 0)
				{
						int index = random.Next(0, all.Count);
						T item = all[index];
						// Remove deletes the first equal element, not necessarily the one at
						// index; with duplicate values the removed element equals the chosen one,
						// so the result is still a reordering of the input.
						all.Remove(item);
						shuffled.Add(item);
				}
				return shuffled;
		}
		
		//更新动态Image图片资源-给Spring适配中用
		public static void setDynamicSprite(GameObject _obejct, string path, string spritename)
		{
				if (_obejct == null)

				{
						return;
				}

				var image = _obejct.GetComponent<Image>();

				if (image != null)
				{
						// Compares with the name stored on the last sprite set here, so asking for
						// the same image again does nothing.
						if (image.sprite.name == spritename)
						{
								return;
						}
						// Resources.Load paths are relative to a Resources folder and carry no
						// file extension; the slash is added so "ui/icons" and "ui/icons/" both
						// work.
						if (!path.EndsWith("/"))
						{
								path = path + "/";
						}
						Texture2D texture = Resources.Load<Texture2D>(path+spritename);
						
						if (texture==null)
						{
							// The failed path is logged and the current sprite is kept.
							Debug.LogError(path + spritename);
							return;
						}
			
						image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
						// Resizes the Image's rect to the texture's pixel size.
						image.SetNativeSize();
						// Storing the requested name enables the early return above on the next
						// call.
						image.sprite.name = spritename;
				}
		}
		
		//更新动态Image图片资源
		public static void changeDynamicSprite(GameObject _obejct, string path, string spritename)
		{
				if (_obejct == null)

				{
						return;
				}

				var image = _obejct.GetComponent<Image>();

				if (image != null)
				{
						if (image.sprite.name == spritename)
						{
								return;
						}
						if (!path.EndsWith("/"))
						{
								path = path + "/";
						}
						Texture2D texture = Resources.Load<Texture2D>(path + spritename);
						if (texture == null)
						{
								Debug.LogError(path + spritename);
								return;
						}
						
						image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
						image.SetNativeSize();
						image.sprite.name = spritename;
				}
		}
		
	public static bool IsChinese()
	{
			// Delegates to the localization library's language check.
			return LocalizeUtil.IsChinese();
	}
	
	public static void AddTouchEvent(UnityEngine.GameObject go, System.Action<GameObject, UnityEngine.EventSystems.PointerEventData> TouchDown = null, System.Action<GameObject, UnityEngine.EventSystems.PointerEventData> DragBegin = null
	, System.Action<GameObject, UnityEngine.EventSystems.PointerEventData> DragMove = null, System.Action<GameObject, UnityEngine.EventSystems.PointerEventData> DragEnd = null
	, System.Action<GameObject, UnityEngine.EventSystems.PointerEventData> TouchUp = null)
	{
			if (go == null)
			{
					return;
			}

			// Each of the five events always gets a wrapper; a null callback makes its wrapper do
			// nothing. Calling this again on the same object adds further wrappers rather than
			// replacing them.
			EventTriggerListener trigger = EventTriggerListener.Get(go);

			trigger.OnDown += (o, data) =>
			{
					if (TouchDown != null)
					{
							TouchDown(o, data);
					}
			};
			trigger.OnBeginDragging += (o, data) =>
			{
					if (DragBegin != null)
					{
							DragBegin(o, data);
					}
			};
			trigger.OnDragging += (o, data) =>
			{
				
					if (DragMove != null)
					{
							DragMove(o, data);
					}
			};
			trigger.OnEndDragging += (o, data) =>
			{
				
					if (DragEnd != null)
					{
							DragEnd(o, data);
					}
			};
			trigger.OnUp += (o, data) =>
			{
				
					if (TouchUp != null)
					{
							TouchUp(o, data);
					}
			};
	}

		/// <summary>
		/// Copies the sorting layer and order from refObj to curObj, adding addSortOrder, e.g. a
		/// reference order of 5 with addSortOrder 2 gives 7. On both objects a SkeletonAnimation,
		/// via its MeshRenderer, wins over a Canvas, which wins over a plain Renderer.
		/// </summary>
		public static void setUGUISortLayerNameAndOrder(GameObject curObj, GameObject refObj, int addSortOrder = 0)
		{
				if (curObj == null || refObj == null)
				{
						return;
				}

				var cur_sa = curObj.GetComponent<SkeletonAnimation>();
				var cur_ca = curObj.GetComponent<Canvas>();
				var cur_re = curObj.GetComponent<Renderer>();

				// The SkeletonAnimation branch is checked first because its MeshRenderer is also a
				// Renderer; if that MeshRenderer is missing, nothing is changed.
				if (cur_sa)
				{
						var cur_sa_mr = cur_sa.GetComponent<MeshRenderer>();
						if (cur_sa_mr)
						{
								var ref_sa = refObj.GetComponent<SkeletonAnimation>();
								var ref_ca = refObj.GetComponent<Canvas>();
								var ref_re = refObj.GetComponent<Renderer>();
								// When the reference has a SkeletonAnimation but no MeshRenderer,
								// its Canvas or Renderer is not consulted and nothing is copied.
								if (ref_sa)
								{
										var ref_sa_mr = ref_sa.GetComponent<MeshRenderer>();
										if (ref_sa_mr)
										{
												cur_sa_mr.sortingLayerName = ref_sa_mr.sortingLayerName;
												cur_sa_mr.sortingOrder = ref_sa_mr.sortingOrder + addSortOrder;
										}
								}
								else
								{
										if (ref_ca)
										{
												cur_sa_mr.sortingLayerName = ref_ca.sortingLayerName;
												cur_sa_mr.sortingOrder = ref_ca.sortingOrder + addSortOrder;
										}
										else if (ref_re)
										{
												cur_sa_mr.sortingLayerName = ref_re.sortingLayerName;
												cur_sa_mr.sortingOrder = ref_re.sortingOrder + addSortOrder;
										}
								}
						}
				}
				else if (cur_ca)
				{
						var ref_sa = refObj.GetComponent<SkeletonAnimation>();
						var ref_ca = refObj.GetComponent<Canvas>();
						var ref_re = refObj.GetComponent<Renderer>();
						if (ref_sa)
						{
								var ref_sa_mr = ref_sa.GetComponent<MeshRenderer>();
								if (ref_sa_mr)
								{
										cur_ca.sortingLayerName = ref_sa_mr.sortingLayerName;
										cur_ca.sortingOrder = ref_sa_mr.sortingOrder + addSortOrder;
								}
						}
						else
						{
								if (ref_ca)
								{
										cur_ca.sortingLayerName = ref_ca.sortingLayerName;
										cur_ca.sortingOrder = ref_ca.sortingOrder + addSortOrder;
								}
								else if (ref_re)
								{
										cur_ca.sortingLayerName = ref_re.sortingLayerName;
										cur_ca.sortingOrder = ref_re.sortingOrder + addSortOrder;
								}
						}
				}
				else if (cur_re)
				{
						var ref_sa = refObj.GetComponent<SkeletonAnimation>();
						var ref_ca = refObj.GetComponent<Canvas>();
						var ref_re = refObj.GetComponent<Renderer>();
						if (ref_sa)
						{
								var ref_sa_mr = ref_sa.GetComponent<MeshRenderer>();
								if (ref_sa_mr)
								{
										cur_re.sortingLayerName = ref_sa_mr.sortingLayerName;
										cur_re.sortingOrder = ref_sa_mr.sortingOrder + addSortOrder;
								}
						}
						else
						{
								if (ref_ca)
								{
										cur_re.sortingLayerName = ref_ca.sortingLayerName;
										cur_re.sortingOrder = ref_ca.sortingOrder + addSortOrder;
								}
								else if (ref_re)
								{
										cur_re.sortingLayerName = ref_re.sortingLayerName;
										cur_re.sortingOrder = ref_re.sortingOrder + addSortOrder;
								}
						}
				}
		}
}
