/*
 * Animates the local scale of GameObjects toward a target through one shared component. The static
 * LeapOpen overloads add or replace a target for each object. Each Update moves every registered
 * object part of the way and removes it once it is close enough. The instance is made on demand by
 * the first LeapOpen or taken from the first Awake, and a later duplicate removes itself. ForceSet
 * and Cancel do nothing until an instance exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectLerpOpen : MonoBehaviour
{
    private static ObjectLerpOpen _instance;

    // 対象ごとのスピード・目標スケールを保持する内部クラス
    private class TargetData
    {
        public Vector3 TargetScale;
        public float Speed;
    }

    // 管理中のオブジェクトと、スケーリングデータの対応表
    private readonly Dictionary<GameObject, TargetData> _targets
        = new Dictionary<GameObject, TargetData>();

    // スピードを指定しなかったときはこの値を使う
    private const float DefaultSpeed = 20f;

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            // Destroys only the duplicate component, not its GameObject.
            Destroy(this);
        }
    }

    private void Update()
    {
        if (_targets.Count == 0)
        {
            return;
        }

        // ループ中に登録内容を変更できるよう
        // コレクションを保存しておく
        var currentList = new List<KeyValuePair<GameObject, TargetData>>(_targets);
        var doneList = new List<GameObject>();

        foreach (var kv in currentList)
        {
            var obj = kv.Key;
            var data = kv.Value;

            // Unity's overloaded == treats a destroyed object as null. Its entry is queued for
            // removal so dead keys do not stay in the dictionary.
            if (obj == null)
            {
                doneList.Add(obj);
                continue;
            }

            // The step factor is Speed × deltaTime. At the default speed of 20 and 60 fps this is
            // about 0.33, so each frame removes a third of the remaining gap. Opening from (1,0,1)
            // to (1,1,1) then takes about 17 frames to get within 0.001. At 20 fps or slower the
            // factor clamps to 1 and the target is reached in one frame.
            var t = obj.transform;

            // 目標スケールに向かって線形補間。
            // Lerp は t を毎フレーム [0,1] にクランプするので、
            // 距離が大きければ大きいほど乗算量が大きくなり、
            // 距離が小さくなるほど乗算量も小さくなって最後はピッタリ止まる。
            t.localScale = Vector3.Lerp(
                t.localScale,
                data.TargetScale,
                data.Speed * Time.deltaTime
            );

            // ほぼ到達したら停止してクリーンアップ。
            // 距離が小さくなると乗算量も 1 より小さくなって収束していくので、
            // 収束時に下限でストップさせる
            if (Vector3.Distance(t.localScale, data.TargetScale) <= 0.001f)
            {
                // Snaps exactly onto the target, because the shrinking steps would only ever come
                // close to it.
                t.localScale = data.TargetScale;
                doneList.Add(obj);
            }
        }

        // 終わったものは登録から除去
        foreach (var obj in doneList)
        {
            _targets.Remove(obj);
        }
    }

    // インスタンスが無ければ作る。Awake より先に static メソッドが
    // 呼ばれる可能性があるので、Awake ではなく Get 側でも対応しておく
    private static ObjectLerpOpen EnsureInstance()
    {
        if (_instance != null)
        {
            return _instance;
        }

        // AddComponent runs Awake at once, and Awake claims _instance because it is still null.
        // The assignment that follows stores the same component.
        var go = new GameObject("ObjectLerpOpenManager");
        _instance = go.AddComponent<ObjectLerpOpen>();
        return _instance;
    }

    /// <summary>
    /// 指定したObjectを「デフォルトのスピードで開閉するキュー」に追加する。
    /// Updateで目標スケールに向かって拡大/縮小するので、
    /// 「現れる演出」が出来る。
    ///
    /// isOpen は:
    ///   true  →   localScale を (1, 1, 1) に補間
    ///   false →   localScale を (1, 0, 1) に補間
    /// </summary>
    public static void LeapOpen(GameObject obj, bool isOpen)
    {
        var instance = EnsureInstance();
        var scale = isOpen
            ? new Vector3(1f, 1f, 1f)
            : new Vector3(1f, 0f, 1f);
        // Assigning through the indexer replaces any earlier target, so a new call mid-animation
        // retargets from the current scale. For example, closing a panel that is still opening
        // reverses it from where it is.
        instance._targets[obj] = new TargetData
        {
            TargetScale = scale,
            Speed = DefaultSpeed
        };
    }

    /// <summary>
    /// targetScale を目標にしたスケール補間キューに追加する。
    /// スピードは指定しない(デフォルト値)。
    /// </summary>
    public static void LeapOpen(GameObject obj, Vector3 scale)
    {
        var instance = EnsureInstance();
        instance._targets[obj] = new TargetData
        {
            TargetScale = scale,
            Speed = DefaultSpeed
        };
    }

    /// <summary>
    /// targetScale を目標に、speed を指定した線形補間で拡大/縮小するキューに追加する。
    /// </summary>
    public static void LeapOpen(GameObject obj, Vector3 scale, float speed)
    {
        var instance = EnsureInstance();
        instance._targets[obj] = new TargetData
        {
            TargetScale = scale,
            Speed = Mathf.Max(0.0001f, speed)
        };
    }

    /// <summary>
    /// キューから除去して、目標スケールを即時適用する(補間をスキップ)。
    /// </summary>
    public static void ForceSet(GameObject obj, Vector3 scale)
    {
        // Before any instance exists, the call returns without applying the scale.
        if (_instance == null)
        {
            return;
        }
        if (obj == null)
        {
            return;
        }
        obj.transform.localScale = scale;
        _instance._targets.Remove(obj);
    }

    /// <summary>
    /// 管理中の指定Objectをキューから除去する (現在のスケールはそのまま)。
    /// </summary>
    public static void Cancel(GameObject obj)
    {
        if (_instance == null)
        {
            return;
        }
        _instance._targets.Remove(obj);
    }
}
