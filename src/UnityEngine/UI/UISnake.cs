/*
 * Lays out a chain of child Images along a curve from a tail point to a head point. Refresh builds
 * a control point halfway across, raised according to the head's y, and takes 17 points from
 * BezierUtils.GetBeizerList. It places entry 0 at the tail and entries 1 to 17 on those points,
 * then turns entry 18 to follow the last segment. In UIManager's clip mode, the head and control
 * point are first converted from screen to world points on this RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class UISnake : MonoBehaviour
    {
        public Image[] m_tfAry;

        void Awake()
        {
            // Only active Images are collected, starting with this object's own and then in
            // hierarchy order; Refresh needs at least 19 of them.
            m_tfAry = transform.GetComponentsInChildren<Image>(false);
        }

        /// <summary>
        /// 控制蛇生成和弹出效果
        /// </summary>
        /// <param name="_tail">尾巴坐标位置</param>
        /// <param name="_head">头坐标位置</param>
        public void Refresh(Vector3 _tail, Vector3 _head)
        {

            _tail.z = 0;
            _head.z = 0;

            // The control height is raised to 100 when lower, and above 300 the excess doubles: a
            // head y of 50 gives 100, 200 stays 200, and 400 gives 500.
            float y1 = _head.y;
            if (_head.y < 100)
            {
                y1 = 100;
            }


            if (_head.y > 300)
            {
                y1 = 300f + (_head.y - 300) * 2f;
            }

            Vector3[] _vecAry;

            if (UIManager.Instance.m_isScreenClip)
            {
                Vector3 _newHead;

                RectTransformUtility.ScreenPointToWorldPointInRectangle(this.transform as RectTransform, _head, UIManager.Instance.m_camera, out _newHead);

                _newHead.z = 0;

                float x = (_newHead.x + _tail.x) / 2;

                Vector3 _lastV3;

                Vector3 _ControlPosition = new Vector3(x, y1, 0);

                RectTransformUtility.ScreenPointToWorldPointInRectangle(this.transform as RectTransform, _ControlPosition, UIManager.Instance.m_camera, out _lastV3);

                _lastV3.x = x;

                _lastV3.z = 0;

                _vecAry = BezierUtils.GetBeizerList(_tail, _lastV3, _newHead, 17);

                m_tfAry[0].transform.position = _tail;
                for (int i = 0; i < 17; i++)
                {
                    Transform _item = m_tfAry[i + 1].transform;

                    _vecAry[i].z = 0;

                    _item.position = _vecAry[i];

                    // Setting the world position can leave a nonzero local z, and this line zeroes
                    // it.
                    _item.localPosition = new Vector3(_item.localPosition.x, _item.localPosition.y, 0);
                }
            }
            else
            {
                float x = (_head.x + _tail.x) / 2;


                Vector3 _lastV3 = new Vector3(x, y1, 0);

                _vecAry = BezierUtils.GetBeizerList(_tail, _lastV3, _head, 17);
                m_tfAry[0].transform.position = _tail;
                for (int i = 0; i < 17; i++)
                {
                    m_tfAry[i + 1].transform.position = _vecAry[i];
                }
            }


            // Vector3.Angle is unsigned, between 0 and 180. It is negated when the curve ends to
            // the right of where it starts, so a rightward end turns the last image clockwise.
            float angle = Vector3.Angle(Vector3.up, _vecAry[16] - _vecAry[15]);



            if (_vecAry[0].x < _vecAry[16].x)
            {
                angle = -angle;
            }

            m_tfAry[18].transform.localRotation = Quaternion.Euler(0, 0, angle);
        }
    }
}
