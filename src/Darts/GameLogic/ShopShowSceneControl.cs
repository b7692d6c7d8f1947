/*
 * Runs the shop's dart preview: each frame it spins the dart about its local Z axis at rotateSpeed
 * degrees per second. It also swaps the texture on the material of its first child MeshRenderer,
 * while Show and Hide toggle the whole object.
 */
using UnityEngine;

namespace RALTADEX.Darts.GameLogic
{
    public class ShopShowSceneControl : MonoBehaviour
    {
        public GameObject dartGo;
        public Camera showCamera;

        private Material dartMat;

        public float rotateSpeed = 60.0f;

        void Awake()
        {
            dartMat = dartGo.GetComponentInChildren<MeshRenderer>().material;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void ApplyTexture(Texture dartTexture)
        {
            dartMat.mainTexture = dartTexture;
        }

        void Update()
        {
            dartGo.transform.Rotate(0f, 0f, rotateSpeed * Time.deltaTime, Space.Self);
        }
    }
}
