using System;
using System.ComponentModel;
using System.Windows;
using Infragistics.Controls.Interactions;
using Prism.Mvvm;

namespace SelCommon.Models
{
    /// <summary>
    /// Manager class of XamBusyIndicator
    /// </summary>
    public class BusyIndicatorManager : BindableBase
    {


        #region Private Properties and Variables
        private bool _isIndeterminate;
        private bool _isInProgress;
        private double _currentProgress;

        private BusyAnimation _animation = new ProgressRingBusyAnimation();

        /// <summary>
        /// Background worker
        /// </summary>
        BackgroundWorker Worker { get; set; }
        #endregion

        #region Public Properties

        /// <summary>
        /// Total number of records
        /// </summary>
        internal int TotalRecords { private get; set; }

        /// <summary>
        /// Indicator to specifiy whenther content has set or apply - False - Determinate - Applying Progress bar True - Indeterminate - Rotating symbol 
        /// </summary>
        public bool IsIndeterminate
        {
            get { return this._isIndeterminate; }
            set { SetProperty(ref this._isIndeterminate, value); }
        }

        /// <summary>
        /// Indicator to verify busy indicator has removed or visible to user
        /// </summary>
        public bool IsInProgress
        {
            get { return this._isInProgress; }
            set { SetProperty(ref this._isInProgress, value); }
        }

        /// <summary>
        /// Progress bar current value
        /// </summary>
        public double CurrentProgress
        {
            get { return this._currentProgress; }
            set { SetProperty(ref this._currentProgress, value); }
        }

        /// <summary>
        /// Animation
        /// </summary>
        public BusyAnimation Animation
        {
            get { return this._animation; }
            set { SetProperty(ref this._animation, value); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public BusyIndicatorManager()
        {

            // Initialize background worker
            Worker = new BackgroundWorker
            {
                WorkerReportsProgress = true,
            };

            // Event handler for background worker
            Worker.ProgressChanged += WorkerProgressChanged;

        }
        #endregion

        #region Public Method
        /// <summary>
        /// Starts the busyindicator
        /// </summary>
        /// <param name="isIndeterminate">True - indeterminate - Rotating symbol bar; False - Determinate - Progress bar</param>
        public void Start(bool isIndeterminate)
        {
            // A second Start while the worker is still running is ignored. This keeps the first
            // run's indicator state intact, since RunWorkerAsync would throw on a busy worker.
            if (Worker.IsBusy != true && Worker != null)
            {
                IsInProgress = true;
                IsIndeterminate = isIndeterminate;

                // For indeterminate, initialize rotating symbol
                // For determinate, initialize horizontal progress bar
                BusyAnimation objAnimation = new ProgressRingBusyAnimation();

                // A determinate bar gets a zero-length ring animation, so only the progress value
                // moves.
                if (!isIndeterminate)
                {
                    objAnimation.AnimationTotalDuration = new Duration(TimeSpan.Zero);
                }

                // A fresh animation object is assigned on every start, so the bound control sees a
                // property change even when the mode is unchanged.
                Animation = objAnimation;

                // Start worker
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// End busy indicator 
        /// </summary>
        public void End()
        {
            // Remove busy indicator
            // Reset progress status
            IsInProgress = false;
            // Clearing the counters here means the next Start begins from zero progress.
            TotalRecords = 0;
            CurrentProgress = 0;
        }

        /// <summary>
        /// Update progress bar based on integer value
        /// </summary>
        /// <param name="prog">Integer value for progress bar</param>
        public void UpdateProgress(int prog)
        {
            // Reports progress indicator to background worker
            Worker.ReportProgress(Convert.ToInt32(((decimal)prog / 100) * 100));
        }

        /// <summary>
        /// Get worker
        /// </summary>
        /// <returns></returns>
        public BackgroundWorker GetWorker()
        {
            return Worker;
        }

        /// <summary>
        /// Dispose manager
        /// </summary>
        public void Dispose()
        {
            Worker.Dispose();
        }

        /// <summary>
        /// Worker's progress indicatior
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void WorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The percentage is scaled to 0..1 for the progress bar, so 100 maps to 1.0.
            CurrentProgress = e.ProgressPercentage / 100d;
        }

        #endregion
    }
}
