using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

namespace GALMEFEN
{
    /// <summary>
    /// 音效、延时与特效
    /// </summary>
    public class ToolsManager : MonoBehaviour
    {
        public static ToolsManager Instance;
        /// <summary>
        /// Clip id 1 is the first entry.
        /// </summary>
        public AudioClip[] audioClips;
        private AudioSource audioSource;
        private List<GameObject> effectList = new List<GameObject>();

        void Awake()
        {
            Instance = this;
            audioSource = GetComponent<AudioSource>();
        }

        public void PlayAudio(int id, bool isLoop = false)
        {
            audioSource.clip = audioClips[id - 1];
            audioSource.loop = isLoop;
            audioSource.Play();
        }

        public void DelayCall(float time, Action action)
        {
            StartCoroutine(DelayCallIenum(time, action));
        }

        IEnumerator DelayCallIenum(float time, Action action)
        {
            yield return new WaitForSeconds(time);
            action();
        }

        /// <summary>
        /// The effect's art is a blank placeholder. It is kept until it is destroyed after time.
        /// </summary>
        public GameObject ShowEffect(string name, Vector3 pos, Vector3 euler, float time)
        {
            GameObject effect = new GameObject(name);
            effect.transform.position = pos;
            effect.transform.rotation = Quaternion.Euler(euler);
            effectList.Add(effect);
            DelayCall(time, () =>
            {
                effectList.Remove(effect);
                Destroy(effect);
            });
            return effect;
        }

        public void ShowEffectPool(string name, Vector3 pos, Vector3 euler, float time)
        {
            Transform effect = PoolManager.Pools["ObjPool"].Spawn(name);
            effect.position = pos;
            effect.rotation = Quaternion.Euler(euler);
            DelayCall(time, () => PoolManager.Pools["ObjPool"].Despawn(effect));
        }

        public void RemoveAtAllEffect()
        {
            for (int i = 0; i < effectList.Count; i++)
            {
                Destroy(effectList[i]);
            }
            effectList.Clear();
        }

        public void DestroyObj(GameObject obj)
        {
            Destroy(obj);
        }
    }
}
