/*
 * Wraps one particle effect instance handed out by xdFxManager: it binds the effect to a target or
 * a world position, scales its particle systems to that target, and starts or stops its particles
 * and animations. The static applyFx path fetches an instance and sets loop mode from the times
 * count. It then calls bindToObject, which on first use caches the child particle systems with
 * their base size, speed and gravity plus the animated children, and then processBindToObject,
 * which rescales those systems from the cached bases. Closing either resets the instance at once
 * through closeFxInner in explorer mode or marks readyClose and stops playback. The mount helpers
 * attach looping effects for XDPA-named children through an xdLoopFxList component and release
 * them again.
 */
using UnityEngine;
using System;

namespace xdMapZoneSpc
{
    public class xdFx
    {

        public Transform parentTrans;
        public zoneObjectTyp bindObject;
        public GameObject bindObject2;
        public GameObject fixSubOrgBindObject = null;
        public float bindHeight;
        public GameObject bindTarget;
        public GameObject bindTargetSubSelf = null;

        /// <summary>
        /// Capacity of the base-value arrays and the two cached object arrays; bindToObject fills
        /// them in order and records how many slots are used in countUseBindInfo and
        /// countUseBindAnimInfo.
        /// </summary>
        static public readonly int MAX_SCALEINFO_COUNT = 15;
        /// <summary>
        /// Base values are captured at the first bind and share indices with baseFxObject;
        /// processBindToObject multiplies them by the target scale, so rescaling never compounds
        /// (base size 0.5 at scale 2 gives 1.0, then at scale 3 gives 1.5, not 3.0).
        /// </summary>
        float[] baseScaleSize = new float[MAX_SCALEINFO_COUNT];
        float[] baseSpeed = new float[MAX_SCALEINFO_COUNT];
        float[] baseGravity = new float[MAX_SCALEINFO_COUNT];
        bool[] isBaseWorld = new bool[MAX_SCALEINFO_COUNT];

        /// <summary>
        /// Set in bindToObject when pc's name contains XDZA and never cleared, so such an instance
        /// keeps its authored scale on every later bind.
        /// </summary>
        bool forbidScale = false;
        public Vector3 bindPosition = Vector3.zero;
        public Vector3 bindScale = Vector3.one;
        public Quaternion bindRotation = Quaternion.identity;

        /// <summary>
        /// Moves pc in its parent's local space, then re-registers the zone entry with the zone
        /// manager without forcing an update, so its zone membership follows the move.
        /// </summary>
        public void setPosition(Vector3 pos)
        {
            pc.transform.localPosition = pos;
            if (zot != null)
            {
                zot.addZoneObject(false);
            }
        }

        /// <summary>
        /// pc is the transform that gets parented and positioned, while fx is the root particle
        /// system whose loop flag drives every cached system and animation.
        /// </summary>
        public GameObject pc;
        public GameObject fxModule;
        public ParticleSystem fx;
        public ParticleSystem[] baseFxObject = new ParticleSystem[MAX_SCALEINFO_COUNT];
        public GameObject[] baseFxAnimObject = new GameObject[MAX_SCALEINFO_COUNT];

        /// <summary>
        /// Set by closeFx outside explorer mode to mark a pending close, and cleared by
        /// closeFxInner.
        /// </summary>
        public bool readyClose = false;

        public bool isPlay = false;
        /// <summary>
        /// A negative value makes applyFx loop the effect, while setLoopPlay loops only for -1;
        /// closeFxInner resets it to 0.
        /// </summary>
        public int playTimes = -1;
        public bool isView = false;
        public bool isUsed=false;

        /// <summary>
        /// Used-slot counts for baseFxObject and baseFxAnimObject; they stay zero until the first
        /// bindToObject fills the arrays.
        /// </summary>
        int countUseBindInfo = 0;
        int countUseBindAnimInfo = 0;

        public zoneObjectTyp zot = new zoneObjectTyp();


        /// <summary>
        /// In explorer mode the instance is reset at once; otherwise playback stops and readyClose
        /// stays set until closeFxInner runs, which canCloseFxInner can gate by waiting for the
        /// particles to die out.
        /// </summary>
        public void closeFx()
        {
            if (xdFxManager.inst.inExplorerMode)
            {
                closeFxInner();
            }
            else
            {
                readyClose = true;
                play(false);
            }
        }

        public void moveToParent()
        {
            if (parentTrans)
            {
                pc.transform.parent = parentTrans;
            }
        }

        /// <summary>
        /// Reparents the effect to obj at its origin with identity rotation and unit effect scale,
        /// and records obj as bindTarget so later play calls drive its animation.
        /// </summary>
        public void moveInUserParent(GameObject obj)
        {
            bindTarget = obj;
            pc.transform.parent = obj.transform;
            setPosition(Vector3.zero);
            pc.transform.localRotation = Quaternion.identity;
            fx.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Returns the effect to parentTrans and clears the play state and bindings; bindTarget is
        /// cleared only after play(false), because play(false) still needs it to stop the target's
        /// animation.
        /// </summary>
        public void closeFxInner()
        {
            if (parentTrans)
            {
                pc.transform.parent = parentTrans;
            }
            isPlay = false;
            isUsed = false;
            readyClose = false;
            playTimes = 0;
            play(false);

            bindTarget = null;
            bindObject = null;
            bindObject2 = null;
        }

        /// <summary>
        /// Sums the live particles over all cached systems, fx itself included, so it returns true
        /// only once every system is empty; before the first bind the count is zero and it returns
        /// true.
        /// </summary>
        public bool canCloseFxInner()
        {
            int count = 0;
            for (int i = 0; i < countUseBindInfo; i++)
            {
                count += baseFxObject[i].particleCount;
            }
            return (count <= 0);
        }

        public void play(bool _ply)
        {
            if (_ply)
            {
                if (bindTarget != null&&bindTarget.animation!=null)
                {
                    bindTarget.animation.Play();
                }
                // Each animated child is activated and given Loop or Once wrap to match fx.loop
                // before it plays, so a one-shot effect's animations also run a single time.
                for (int i = 0; i < countUseBindAnimInfo; i++)
                {
                    baseFxAnimObject[i].SetActive(true);
                    if (baseFxAnimObject[i].animation != null)
                    {
                        if (fx.loop)
                        {
                            baseFxAnimObject[i].animation.wrapMode = WrapMode.Loop;
                        }
                        else
                        {
                            baseFxAnimObject[i].animation.wrapMode = WrapMode.Once;
                        }
                        baseFxAnimObject[i].animation.Play();
                    }
                }
                if (fx != null)
                {
                    for (int i = 0; i < countUseBindInfo; i++)
                    {
                        baseFxObject[i].loop = fx.loop;
                        // Systems whose object name contains _parworld_ are restarted at time zero
                        // by Simulate(0, false, true) before fx.Play starts the whole hierarchy.
                        if (baseFxObject[i].gameObject.name.Contains("_parworld_"))
                        {
                            baseFxObject[i].Simulate(0, false, true);
                        }
                    }
                    fx.Play();
                }
            }
            else
            {
                if (fx != null)
                {
                    fx.Stop();
                    bool checkClear = false;
                    // fx is itself one of the cached entries, so it is skipped here. Looping is
                    // turned off on every child so they die out. If any child has no particles
                    // left, or the effect does not loop, fx.Clear removes all remaining particles
                    // at once; otherwise a looping effect fades out on its own.
                    for (int i = 0; i < countUseBindInfo; i++)
                    {
                        if (fx != baseFxObject[i])
                        {
                            if (0 == baseFxObject[i].particleCount)
                            {
                                checkClear = true;
                            }
                            baseFxObject[i].loop = false;
                        }
                    }
                    if (checkClear || !isLoopPlay())
                    {
                        fx.Clear();
                    }
                }
                if (bindTarget != null && bindTarget.animation != null)
                {
                    bindTarget.animation.Stop();
                }
                for (int i = 0; i < countUseBindAnimInfo; i++)
                {
                    if (baseFxAnimObject[i].animation != null)
                    {
                        baseFxAnimObject[i].animation.Stop();
                    }
                    baseFxAnimObject[i].SetActive(false);
                }
            }
        }

        public bool isPlaying()
        {
            return fx.isPlaying;
        }

		/// <summary>
		/// Releases any earlier loop effects first so repeated calls do not stack them. Then each
		/// direct child whose name contains XDPA spawns a looping effect of the same name, bound to
		/// the mount and using that child's scale. The xdLoopFxList is added only when the mount
		/// has children.
		/// </summary>
		public static void applyActiveMountXDPAFx(GameObject _mountObject)
		{
			releaseMountLoopFx(_mountObject);

			xdLoopFxList mountLoopFxList = null;
			Transform tm = _mountObject.transform;
			if (0 < tm.childCount)
			{
				mountLoopFxList = _mountObject.AddComponent<xdLoopFxList>();
			}
			if (mountLoopFxList)
			{
				for (int i = 0, count = tm.childCount; i < count; i++)
				{
					Transform child = tm.GetChild(i);
					if (child)
					{
						string name = child.gameObject.name;
						if (name.Contains("XDPA"))
						{
							xdFx applyInfo = applyFx(name, _mountObject,child.gameObject, Vector3.zero, Vector3.one, Quaternion.identity, true, -1);
							if (applyInfo != null)
							{
								mountLoopFxList.list.Add(applyInfo);
							}
						}
					}
				}
				if (_mountObject.animation)
				{
					// The mount's own animation loops only when its name contains loop in any
					// letter case, for example Door_LOOP; otherwise it plays once.
					string n = _mountObject.name.ToLower();
					if (n.Contains("loop"))
					{
                     
						_mountObject.animation.wrapMode = WrapMode.Loop;
					}
					else
					{
						_mountObject.animation.wrapMode = WrapMode.Once;
					}
					_mountObject.animation.Play();
				}
			}
		}

		/// <summary>
		/// Stops the mount animation and closes every effect in its xdLoopFxList. Particles are
		/// cleared explicitly because closeFx outside explorer mode leaves a looping effect's
		/// particles to fade.
		/// </summary>
		public static void releaseMountLoopFx(GameObject _mountObject)
		{
			if (_mountObject.animation)
			{
				_mountObject.animation.Stop();
			}
			xdLoopFxList loopObjComp = _mountObject.GetComponent<xdLoopFxList>();
			if (loopObjComp)
			{
				xdFx applyInfo = null;
				for (int i = 0; i < loopObjComp.list.Count; i++)
				{
					applyInfo = loopObjComp.list[i];
					applyInfo.closeFx();
					if (applyInfo.fx != null)
					{
						applyInfo.fx.Clear();
					}
				}
				loopObjComp.destroySelf();
			}
		}

		/// <summary>
		/// Restarts the scan at child 0 after each close, because closeFxInner reparents the effect
		/// to parentTrans when that is set, which changes the mount's child count and order.
		/// </summary>
		public static void releaseMountAllFx(GameObject _mountObject)
		{
			int i = 0;
			while (i < _mountObject.transform.childCount)
			{
				GameObject targetObj = _mountObject.transform.GetChild(i).gameObject;
				xdFx applyInfo = xdFxManager.inst.getInPoolFx(targetObj);
				if (applyInfo != null)
				{
					applyInfo.closeFxInner();
					if (applyInfo.fx != null)
					{
						applyInfo.fx.Clear();
					}
					i = 0;
				}
				else
				{
					i++;
				}
			}
		}
		

        public static xdFx applyMountFx(string _fxModuleName, GameObject _mountObject, bool isPlay, int times)
        {
            xdFx retApplyInfo = applyFx(_fxModuleName, _mountObject, null, Vector3.zero, Vector3.one, Quaternion.identity, isPlay, times);

            return retApplyInfo;
        }
        /// <summary>
        /// Without a mount, bindToObject places the effect at the given position, rotation and
        /// scale under parentTrans.
        /// </summary>
        public static xdFx applyMountFx(string _fxModuleName, Vector3 position, Vector3 scale, Quaternion rot, bool isPlay, int times)
        {
            xdFx retApplyInfo = applyFx(_fxModuleName,null, null, position, scale, rot, isPlay, times);

            return retApplyInfo;
        }
        public static xdFx applyFx(string fxModuleName, GameObject _bindObject, GameObject _bindTargetSubSelf, Vector3 position, Vector3 scale) { return applyFx(fxModuleName, _bindObject, _bindTargetSubSelf, position, scale, Quaternion.identity, true); }
        public static xdFx applyFx(string fxModuleName, GameObject _bindObject, GameObject _bindTargetSubSelf, Vector3 position) { return applyFx(fxModuleName, _bindObject, _bindTargetSubSelf, position, Vector3.one); }
        /// <summary>
        /// times below 0 loops the effect, 0 binds it without playing, and any positive value plays
        /// once; playback starts here only in explorer mode. A null from the manager is returned
        /// unchanged.
        /// </summary>
        public static xdFx applyFx(string fxModuleName, GameObject _bindObject, GameObject _bindTargetSubSelf,Vector3 position, Vector3 scale, Quaternion rot, bool isPlay, int times = 1)
        {
            xdFx retApplyInfo = xdFxManager.inst.applyFx(fxModuleName);
            if (retApplyInfo != null)
            {
                retApplyInfo.isPlay = true;
                retApplyInfo.playTimes = times;
                retApplyInfo.fixSubOrgBindObject = null;
                if (times < 0)
                {
                    retApplyInfo.fx.loop = true;
                }
                else
                {
                    retApplyInfo.fx.loop = false;
                }

                // bindToObject must run first, because it caches the base particle values and sets
                // the bindTarget that processBindToObject's scaling reads.
                retApplyInfo.bindToObject(_bindObject, _bindTargetSubSelf, position, scale, rot);
                retApplyInfo.processBindToObject();

                if (xdFxManager.inst.inExplorerMode && times != 0)
                {
                    retApplyInfo.play(true);
                }
            }
            return retApplyInfo;
        }

        /// <summary>
        /// Passing null only clears the stored object and keeps the effect's current direction.
        /// </summary>
        public void setFixSubOrg(GameObject fixObject)
        {
            fixSubOrgBindObject = fixObject;
            if (fixSubOrgBindObject != null)
            {
                // Aims the effect along the fixed object's forward direction in world space.
                fx.transform.forward = fixSubOrgBindObject.transform.forward;
            }
        }

        // times==-1:loop play
        public void setLoopPlay(int _times = -1)
        {
            // Any value other than -1, including other negatives, makes the effect play once;
            // either way the value is stored in playTimes.
            if (-1 == _times)
            {
                fx.loop = true;
                playTimes = _times;
            }
            else
            {
                fx.loop = false;
                playTimes = _times;
            }

            for (int i = 0; i < countUseBindInfo; i++)
            {
                baseFxObject[i].loop = fx.loop;
            }

            for (int i = 0; i < countUseBindAnimInfo; i++)
            {
                // Only animated children already active in the hierarchy are restarted with the
                // new wrap mode, so ones hidden by play(false) stay hidden.
                if (baseFxAnimObject[i].activeInHierarchy)
                {
                    baseFxAnimObject[i].SetActive(true);
                    if (baseFxAnimObject[i].animation != null)
                    {
                        if (fx.loop)
                        {
                            baseFxAnimObject[i].animation.wrapMode = WrapMode.Loop;
                        }
                        else
                        {
                            baseFxAnimObject[i].animation.wrapMode = WrapMode.Once;
                        }
                        baseFxAnimObject[i].animation.Play();
                    }
                }
            }
        }

        public bool isLoopPlay()
        {
            return fx.loop;
        }

        public void bindToObject(GameObject _bindObject,GameObject _bindTargetSubSelf,Vector3 position, Vector3 scale, Quaternion rot)
        {
            // The walk over fx's hierarchy runs once per instance. GetComponentsInChildren
            // includes fx's own transform, so fx lands in baseFxObject and the count is at least 1
            // afterwards.
            if (countUseBindInfo < 1)
            {
                countUseBindInfo = 0;
                countUseBindAnimInfo = 0;
                string commonAni = fx.loop ? WrapMode.Loop.ToString() : WrapMode.Once.ToString();

                Transform[] allr = fx.transform.GetComponentsInChildren<Transform>();
                for (int i = 0, count = allr.Length; i < count; i++)
                {
                    Transform tm = allr[i];
                    ParticleSystem ps = tm.GetComponent<ParticleSystem>();
                    if (ps != null)
                    {
                        baseFxObject[countUseBindInfo] = ps;
                        baseScaleSize[countUseBindInfo] = ps.startSize;
                        baseSpeed[countUseBindInfo] = ps.startSpeed;
                        baseGravity[countUseBindInfo] = ps.gravityModifier;
                        countUseBindInfo++;

                        if (tm.gameObject.animation != null)
                        {
                            baseFxAnimObject[countUseBindAnimInfo] = tm.gameObject;
                            if (baseFxAnimObject[countUseBindAnimInfo].animation != null)
                            {
                                baseFxAnimObject[countUseBindAnimInfo].animation.wrapMode = commonAni == WrapMode.Loop.ToString() ? WrapMode.Loop : WrapMode.Once;
                            }
                            countUseBindAnimInfo++;
                        }
                    }
                    else if (tm.name != "lbi")
                    {
                        baseFxAnimObject[countUseBindAnimInfo] = tm.gameObject;
                        if (baseFxAnimObject[countUseBindAnimInfo].animation != null)
                        {
                            baseFxAnimObject[countUseBindAnimInfo].animation.wrapMode = commonAni == WrapMode.Loop.ToString() ? WrapMode.Loop : WrapMode.Once;
                        }
                        countUseBindAnimInfo++;
                    }
                }
            }

            bindTarget = _bindObject;
            bindPosition = position;
            bindRotation = rot;
            bindScale = scale;
            bindTargetSubSelf = _bindTargetSubSelf;

			if (pc.name.Contains("XDZA"))
			{
				forbidScale = true;
			}

            // With a target, the effect sits at the target's origin with identity rotation and
            // unit scale, and position, rotation and scale are only stored. Without a target they
            // are applied under parentTrans, with scale applied only when forbidScale is false.
            if (bindTarget)
            {
                pc.transform.parent = bindTarget.transform;
                setPosition(Vector3.zero);
                pc.transform.localRotation = Quaternion.identity;

                fx.transform.localScale = Vector3.one;
            }
            else
            {
                if (parentTrans)
                {
                    pc.transform.parent = parentTrans;
                }
                setPosition(bindPosition);
                pc.transform.localRotation = bindRotation;

                if (!forbidScale)
                {
                    fx.transform.localScale = bindScale;
                }
            }
        }

        /// <summary>
        /// The scale comes from the sub-object's lossyScale when one is given, else from the
        /// target's, else from the stored bindScale, and only its x component is used. For example,
        /// base startSize 0.5, speed 4 and gravity 1 at x 2 give 1.0, 8 and 2.
        /// </summary>
        public void processBindToObject()
        {
            if (forbidScale)
            {
                return;
            }
            Vector3 lossyScale;
            if (bindTarget)
            {
                if (bindTargetSubSelf == null)
                {
                    lossyScale = bindTarget.transform.lossyScale;
                }
                else
                {
                    lossyScale = bindTargetSubSelf.transform.lossyScale;
                }
            }
            else
            {
                lossyScale = bindScale;
            }
            for (int i = 0; i < countUseBindInfo; i++)
            {
                float bindScaleSizeX = baseScaleSize[i] * lossyScale.x;
                // Values are rewritten only when the size differs, so a repeat call at the same
                // scale changes nothing.
                if (baseFxObject[i].startSize != bindScaleSizeX)
                {
                    baseFxObject[i].startSize = bindScaleSizeX;
                    baseFxObject[i].startSpeed = baseSpeed[i] * lossyScale.x;
                    baseFxObject[i].gravityModifier = baseGravity[i] * lossyScale.x;
                }
            }

            if (fixSubOrgBindObject != null)
            {
                fx.transform.forward = fixSubOrgBindObject.transform.forward;
            }
        }

        /// <summary>
        /// Places the effect bindHeight above the zone object's world position and sizes it to 80%
        /// of its collider height. For example, a 2.5-unit box gives 2.0 for fx's startSize, its
        /// uniform scale and each direct child's startSize. The cast requires cld to be a
        /// BoxCollider.
        /// </summary>
        public void funcBindObject(zoneObjectTyp _bindObject)
        {
            bindObject = _bindObject;
            Vector3 newPos = bindObject.obj.transform.position;
            newPos.y += bindHeight;
            setPosition(newPos);

            BoxCollider bx = (BoxCollider)(bindObject.cld);
            float nss = bx.bounds.size.y * 0.8f;
            fx.startSize = nss;
            fx.transform.localScale = new Vector3(nss, nss, nss);

            for (int i = 0, count = fx.transform.GetChildCount(); i < count; i++)
            {
                Transform child = fx.transform.GetChild(i);
                if (child)
                {
                    ParticleSystem childPs = child.GetComponent<ParticleSystem>();
                    if (childPs)
                    {
                        childPs.startSize = nss;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the effect to the object's world position, resets fx and its direct child systems
        /// to size 1, and sets the children to unit scale; fx's own transform scale is left as it
        /// was.
        /// </summary>
        public void funcBindObject2(GameObject _bindObject2)
        {
            bindObject2 = _bindObject2;
            Vector3 newPos = bindObject2.transform.position;
            setPosition(newPos);

            fx.startSize = 1.0f;
            for (int i = 0, count = fx.transform.GetChildCount(); i < count; i++)
            {
                Transform child = fx.transform.GetChild(i);
                if (child)
                {
                    ParticleSystem childPs = child.GetComponent<ParticleSystem>();
                    if (childPs)
                    {
                        childPs.transform.localScale = Vector3.one;
                        childPs.startSize = 1.0f;
                    }
                }
            }
        }

		

   
    }
}
