/*
 * Describes one object in the zone system: its GameObject, grid placement, owning zone and
 * manager, and a child named lbi that carries its collider and is created on demand. The boxCld
 * and cld getters share mCld and mBoxCld, so whichever runs first resolves both, adding a
 * BoxCollider to lbi when it has no collider. addZoneObject hands the object to a
 * sceneZoneManager, looking that manager up on the mainMap GameObject the first time. onDestroy
 * drops every reference and empties the block list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace xdMapZoneSpc
{
	public class zoneObjectTyp
	{
		public enuZoneObjectStyle style;
		public GameObject obj;
		public footManLogic ftLg;
		public xdFx fxObj;
		public List<xdGrid> buildBlockList=new List<xdGrid>(0);

        public float radRange;
        public float deleteAge;
        public int xStartZone;
        public int zStartZone;

        public int inGridX=-1;
        public int inGridY = -1;
        public int inGridXWidth=-1;
        public int inGridYHeight=-1;

		public int inGridZoneGroup;

		public bool openViewWithTargetOffset;
		public Vector3 viewWithTargetOffset = Vector3.zero;

        public bool isLive;
        public bool mIsLiveLive = false;
        public zoneTyp parentList = null;
        public sceneZoneManager zoneMgr = null;

		private Collider mCld = null;
		private GameObject mLbi = null;
        public BoxCollider mBoxCld = null;

        /// <summary>
        /// If lbi already has a collider that is not a box, mCld is set but mBoxCld stays null, so
        /// this getter returns null while cld returns that collider.
        /// </summary>
        public BoxCollider boxCld
        {
            get
            {
                if (mCld == null)
                {
                    mCld = lbi.collider;
                    mBoxCld = lbi.GetComponent<BoxCollider>();
                }
                if (mCld == null)
                {
                    mCld = lbi.AddComponent<BoxCollider>();
                    mBoxCld = mCld.GetComponent<BoxCollider>();
                }
                return mBoxCld;
            }
        }

		public Collider cld
		{
			get
			{
				if (mCld == null)
				{
					mCld = lbi.collider;
                    mBoxCld = lbi.GetComponent<BoxCollider>();
				}
                if (mCld == null)
                {
                    mCld = lbi.AddComponent<BoxCollider>();
                    mBoxCld = mCld.GetComponent<BoxCollider>();
                }
				return mCld;
			}
		}

		/// <summary>
		/// Looks for a direct child named lbi first and creates one at the object's origin only
		/// when none exists, so obj must be set before the first access.
		/// </summary>
		public GameObject lbi
		{
			get
			{
                if (mLbi == null)
                {
                    Transform tmLbi = obj.transform.FindChild("lbi");
                    if (tmLbi)
                    {
                        mLbi = tmLbi.gameObject;
                    }
                }
				if (mLbi == null)
				{
					mLbi = new GameObject();
					mLbi.name = "lbi";
					mLbi.transform.parent = obj.transform;
                    mLbi.transform.localPosition = Vector3.zero;
				}
				return mLbi;
			}
		}

        public void onDestroy()
        {
            obj = null;
            ftLg = null;
            fxObj = null;

            mCld = null;
            mLbi = null;
            mBoxCld = null;

            parentList = null;
            zoneMgr = null;

            buildBlockList.Clear();
        }

        /// <summary>
        /// The manager found here is kept in zoneMgr, so the scene search runs only while it is
        /// unset.
        /// </summary>
        public void addZoneObject(bool mustUpdate)
        {
            if (zoneMgr == null)
            {
                GameObject mainMapObj = GameObject.Find("mainMap");
                zoneMgr = mainMapObj.GetComponent<sceneZoneManager>();
            }
            zoneMgr.addZoneObject(this, mustUpdate);
        }
	}
}
