/*
 * Guards the program with a hardware dongle. Run opens the device and checks one password once,
 * then starts a background worker that rechecks the other password every ten seconds. Any failure
 * is marshalled through Invoke to a control created in the constructor, which shows a message box
 * and exits the process. Close cancels the worker and releases the device handle.
 */
using System;
using System.Text;
using LivingDog;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace AlreBex
{
    class LivingEncrypt : IEncrypt
    {
        #region  workaround: call the dongle library with message loop
        private Control messageContrl = new Control();
        /// <summary>
        /// Runs on the control's thread via Quit; sender carries the message text, and the process
        /// exits even when that text is empty.
        /// </summary>
        private void ContrlMessage(Object sender, EventArgs e)
        {
            string data = (string)sender;
            if (data != null && data.Length > 0)
            {
                MessageBox.Show(messageContrl, data, MultiLanguge.StringManager.Instance.GetString("strEncry3"));
            }
            System.Environment.Exit(0); //this action stops rest of program execution
        }
        #endregion

        public LivingEncrypt()
        {
            // Creating the handle here lets Invoke from the worker thread marshal onto the
            // constructing thread.
            this.messageContrl.CreateControl();
            this.version = 2;
        }

        ~LivingEncrypt()
        {
            Close();
        }

        private int handle;
        private int res;
        private BackgroundWorker bwVerify;
        private int version;
        private byte[] userPw;
        private byte[] userUPw;

        public void Run()
        {
            // A nonzero handle means the device is already open, so a repeated Run does nothing.
            if (handle != 0)
            {
                return;
            }
            if (!OpenDevice())
            {
                Quit(MultiLanguge.StringManager.Instance.GetString("strEncry1"));
            }
            if (!Verify(userUPw, 1))
            {
                Quit(MultiLanguge.StringManager.Instance.GetString("strEncry2"));
            }

            // Quit exits the process, so the worker starts only after both checks above pass.
            bwVerify = new BackgroundWorker();
            bwVerify.WorkerSupportsCancellation = true;
            bwVerify.DoWork += new DoWorkEventHandler(bwVerify_DoWork);
            bwVerify.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwVerify_RunWorkerCompleted);
            bwVerify.RunWorkerAsync();
        }

        private void bwVerify_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bwVerify = null;
        }

        private void bwVerify_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                // Type 2 selects the user Pw check, repeated on the worker thread every ten
                // seconds.
                if (!Verify(userPw, 2))
                {
                    Quit(MultiLanguge.StringManager.Instance.GetString("strEncry2"));
                    return;
                }
                Thread.Sleep(1000 * 10);
            }
        }

        private void Quit(string message)
        {
            messageContrl.Invoke(new EventHandler(this.ContrlMessage), new object[] { message, null });
        }

        public void CloseDevice()
        {
            if (handle != 0)
            {
                LivingDog.LivingDog.LIV_close(handle);
                handle = 0;
            }
        }

        public void Close()
        {
            // The device is closed only while a worker exists, that is after a Run that reached
            // the worker start.
            if (bwVerify != null)
            {
                bwVerify.CancelAsync();
                CloseDevice();
            }
        }

        private bool OpenDevice()
        {
            // A zero handle doubles as the not-open marker used by Run and CloseDevice.
            res = LivingDog.LivingDog.LIV_open(1128551255, 0, out handle);
            if (res != LivingDog.LivingDog.LIV_SUCCESS)
            {
                return false;
            }

            return true;
        }
        private bool Verify(byte[] password, int pwType)
        {
            if (pwType == 1)
            {
                return LivingVerify.verifyUserUPw(handle) == LivingDog.LivingDog.LIV_SUCCESS;
            }
            if (pwType == 2)
            {
                return LivingVerify.verifyUserPw(handle) == LivingDog.LivingDog.LIV_SUCCESS;
            }
            // Any other type counts as a failed check.
            return false;
        }

        public int Version()
        {
            return version;
        }

    }
}
