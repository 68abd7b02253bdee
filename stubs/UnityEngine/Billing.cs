// Stand-in for the device's pay plug-in, reached through Unity's AndroidJavaClass bridge. It prints
// what the plug-in would do. An order is answered on the next frame by sending PayCallback to the
// named object: unpaid ({"callback":"fail","code":"-1"}) unless a test set Host.BillingAnswersPaid.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        string mClassName;

        public AndroidJavaClass(string className)
        {
            mClassName = className;
        }

        /// <summary>
        /// No Java is reached in this stub: each call is only printed and pay also schedules a
        /// canned answer, while Unity's CallStatic invokes the named static Java method and throws
        /// when none exists.
        /// </summary>
        public void CallStatic(string methodName, params object[] args)
        {
            if (methodName == "init")
            {
                Console.WriteLine("[billing] init " + mClassName + " app id " + args[0]);
            }
            else if (methodName == "installPlugin")
            {
                Console.WriteLine("[billing] install plug-in " + args[0]);
            }
            else if (methodName == "pay")
            {
                string name = (string)args[1];
                string description = (string)args[2];
                double price = (double)args[3];
                bool ali = (bool)args[4];
                string objectName = (string)args[5];
                int requestCode = (int)args[6];
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
                    "[billing] order {0} \"{1}\" ({2}) price {3} ali={4}, answer to {5}",
                    requestCode, name, description, price, ali, objectName));
                Host.Later(() => Answer(objectName, requestCode));
            }
            else
            {
                Console.WriteLine("[billing] " + methodName + " is not known");
            }
        }

        static void Answer(string objectName, int requestCode)
        {
            string json = Host.BillingAnswersPaid
                ? "{\"callback\":\"succeed\",\"requestCode\":" + requestCode + "}"
                : "{\"callback\":\"fail\",\"code\":\"-1\"}";
            GameObject target = GameObject.Find(objectName);
            if (target == null)
            {
                Console.WriteLine("[billing] no active object " + objectName + " for the answer");
                return;
            }
            Console.WriteLine("[billing] answer " + json);
            target.SendMessage("PayCallback", json);
        }
    }
}
