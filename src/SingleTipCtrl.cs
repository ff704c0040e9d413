using UnityEngine;
using UnityEngine.UI;

namespace GALMEFEN
{
    /// <summary>
    /// 单个提示: floats over its target for a while, then goes back to the pool.
    /// </summary>
    public class SingleTipCtrl
    {
        private GameObject m_Obj;
        private Text txtTip;
        private Transform target;
        private Vector3 pos;
        private TipType id;
        private float time;

        public void CreateTip(Transform target, Vector3 pos, TipType id, int gold, float time, BuildingBaseCtrl buildingBase)
        {
            if (m_Obj == null)
            {
                m_Obj = new GameObject("Tip");
                txtTip = m_Obj.AddComponent<Text>();
            }
            this.target = target;
            this.pos = pos;
            this.id = id;
            this.time = time;
            txtTip.text = id == TipType.coin ? "+" + gold : Mathf.CeilToInt(time) + "";
            m_Obj.transform.position = target.position + pos;
            m_Obj.SetActive(true);
        }

        public void Update()
        {
            m_Obj.transform.position = target.position + pos;
            time -= Time.deltaTime;
            if (id == TipType.sld)
            {
                txtTip.text = Mathf.CeilToInt(time) + "";
            }
            if (time <= 0)
            {
                m_Obj.SetActive(false);
                MainManager.Instance.IntoTipPool(this);
            }
        }
    }
}
