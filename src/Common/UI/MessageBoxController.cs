using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Common.UI
{
    public delegate void MessageBoxCallback(bool ok);

    /// <summary>
    /// The one message box. Messages wait in a queue: the first one is shown, and the next one
    /// appears when it is answered. OK calls back true, Cancel false; Cancel is shown only when a
    /// callback is given.
    /// </summary>
    public class MessageBoxController : MonoBehaviour
    {
        class Message
        {
            public string text;
            public MessageBoxCallback callback;
            public string okText;
            public string cancelText;
        }

        public Text MessageText;
        public Text OkText;
        public Text CancelText;
        public Button OkButton;
        public Button CancelButton;

        const string kBoxName = "MessageBox";
        const string kBoxPrefab = "UI/MessageBox";
        // The string table has no keys for these captions.
        const string kOkCaption = "OK";
        const string kCancelCaption = "Cancel";

        static MessageBoxController mInstance;

        Queue<Message> mMessages = new Queue<Message>();

        /// <summary>
        /// Empty captions mean the default OK and Cancel captions.
        /// </summary>
        public static void ShowMessage(string msg, MessageBoxCallback cb = null, string okText = "", string cancelText = "")
        {
            Message message = new Message();
            message.text = msg;
            message.callback = cb;
            message.okText = string.IsNullOrEmpty(okText) ? kOkCaption : okText;
            message.cancelText = string.IsNullOrEmpty(cancelText) ? kCancelCaption : cancelText;
            MessageBoxController box = GetBox();
            box.mMessages.Enqueue(message);
            box.gameObject.SetActive(true);
        }

        static MessageBoxController GetBox()
        {
            if (mInstance == null)
            {
                // The scene's box if it has one, else a box made from the prefab on first use.
                GameObject box = GameObject.Find(kBoxName);
                if (box == null)
                {
                    box = Instantiate(Resources.Load<GameObject>(kBoxPrefab));
                    box.name = kBoxName;
                }
                mInstance = box.GetComponent<MessageBoxController>();
            }
            return mInstance;
        }

        void Awake()
        {
            mInstance = this;
            OkButton.onClick.AddListener(OnOk);
            CancelButton.onClick.AddListener(OnCancel);
        }

        // The shown message is drawn each frame, so a message queued before the box woke is
        // drawn once it wakes.
        void Update()
        {
            Refresh();
        }

        void Refresh()
        {
            if (mMessages.Count == 0)
            {
                gameObject.SetActive(false);
                return;
            }

            Message message = mMessages.Peek();
            MessageText.text = message.text;
            OkText.text = message.okText;
            CancelText.text = message.cancelText;
            CancelButton.gameObject.SetActive(message.callback != null);
            CancelText.gameObject.SetActive(message.callback != null);
        }

        public void OnOk()
        {
            Close(true);
        }

        public void OnCancel()
        {
            Close(false);
        }

        void Close(bool ok)
        {
            Message message = mMessages.Dequeue();
            Refresh();

            if (message.callback != null)
            {
                message.callback(ok);
            }
        }
    }
}
