// Stand-in for Unity's UI, scene management, event system and purchasing types (not the engine
// itself), with the members the scripts call.
using System;
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
    }

    public class Button : Behaviour
    {
    }

    public class Slider : Behaviour
    {
        public float value { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; private set; }

        public int buildIndex { get; private set; }

        public GameObject[] GetRootGameObjects()
        {
            return PlayerLoop.SceneObjects.Where(go => go.transform.parent == null).ToArray();
        }
    }

    /// <summary>A scene loads at the start of the next frame, as LoadScene does in Unity.</summary>
    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName)
        {
            PlayerLoop.RequestLoad(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            PlayerLoop.RequestLoad(Scenes.BuildList[sceneBuildIndex]);
        }

        public static Scene GetActiveScene()
        {
            return PlayerLoop.activeScene;
        }

        internal static void OnLoaded(Scene scene)
        {
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public Product(string id, string localizedPriceString)
        {
            definition = new ProductDefinition { id = id };
            metadata = new ProductMetadata { localizedPriceString = localizedPriceString };
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }
}

namespace UnityEngine.Networking
{
}
