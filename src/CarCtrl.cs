/*
 * Runs a loop: the animator plays DB, and one second later the car is loaded with 5 JS and follows
 * its DOTweenPath. When it touches StopPos, the path pauses while a coroutine spawns JSK objects
 * at XieHuoPosCtrl every 0.2 seconds whenever it accepts them, then the path resumes. Completing
 * the path starts loading again through onComplete.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using PathologicalGames;

namespace GALMEFEN
{
	public class CarCtrl : MonoBehaviour
	{
		public GameObject StopPos;
		public Animator TaiDiaoAnimator;
		public XieHuoPosCtrl xieHuoPosCtrl;
		public int JSCount;
		DOTweenPath tweenPath;
		GameObject Js;
		public void Init()
		{
			Js = transform.Find("JS").gameObject;
			tweenPath = GetComponent<DOTweenPath>();
			// autoKill is off so the same path tween can be restarted on every cycle.
			tweenPath.autoKill = false;
			tweenPath.onComplete.AddListener(ZhuangHuo);
			ZhuangHuo();
		}

		void ZhuangHuo()
		{
			TaiDiaoAnimator.Play("DB");
			Invoke("ZhuangHuoEnd",1);
		}

		void ZhuangHuoEnd()
		{
			JSCount = 5;
			Js.SetActive(true);
			
			tweenPath.DORestart();
		}

		/// <summary>
		/// JSCount drops only when CanXieHuo is true, so the loop waits in 0.2 second steps until
		/// all 5 are placed.
		/// </summary>
		IEnumerator XieHuo()
		{
			while (JSCount>0)
			{
				if (xieHuoPosCtrl.CanXieHuo())
				{
					GameObject obj = PoolManager.Pools["ObjPool"].Spawn("JSK").gameObject;
					obj.transform.position = Js.transform.position;
					xieHuoPosCtrl.AddJSK(obj);
					JSCount--;
				}
				yield return new WaitForSeconds(0.2f);
			}
			Js.SetActive(false);
			tweenPath.DOPlay();
		}

		private void OnTriggerEnter(Collider other)
		{
			if (other.gameObject == StopPos)
			{
				tweenPath.DOPause();
				StartCoroutine("XieHuo");
			}
		}
	}
}
