using PathologicalGames;
using UnityEngine;

namespace GALMEFEN
{
    /// <summary>
    /// 单个居民: walks from its dorm to the canteen it booked, eats, and walks home.
    /// </summary>
    public class SinglePeopleCtrl
    {
        public GameObject m_Obj;
        private CanTingCtrl canTing;
        private DormCtrl dorm;
        private Vector3 target;
        private float speed = 2f;
        /// <summary>
        /// 0 walks to the canteen, 1 eats, 2 walks home.
        /// </summary>
        private int step;

        public void CreatePeopleObj(Vector3 pos, Transform parent, BuildingBaseCtrl canTing, DormCtrl dorm)
        {
            m_Obj = PoolManager.Pools["ObjPool"].Spawn("People").gameObject;
            m_Obj.transform.parent = parent;
            m_Obj.transform.position = pos;
            this.canTing = (CanTingCtrl)canTing;
            this.dorm = dorm;
            target = canTing.transform.position;
            step = 0;
            MainManager.Instance.IntoUsePeopleDic(m_Obj, this);
        }

        public void Update()
        {
            if (step == 1)
            {
                return;
            }
            m_Obj.transform.LookAt(target);
            m_Obj.transform.position = Vector3.MoveTowards(m_Obj.transform.position, target, speed * Time.deltaTime);
            if (Vector3.Distance(m_Obj.transform.position, target) <= CommonHandle.TerminusRange)
            {
                if (step == 0)
                {
                    step = 1;
                    canTing.AddEatPeople(this);
                }
                else
                {
                    MainManager.Instance.RemoveUsePeopleDic(this);
                }
            }
        }

        public void GoBackHome()
        {
            step = 2;
            target = dorm.transform.position;
        }

        public void RemoveAtAll()
        {
            PoolManager.Pools["ObjPool"].Despawn(m_Obj.transform);
        }
    }
}
