/*
 * Gathers the separate signals of one bin lift (arm lift, RFID tag read and weight), each with its
 * own arrival time, and judges whether the signals the lift is waiting for have all come in. The
 * Expecting flags say which signals matter, and HasMissingData compares them with the HasRfidTag,
 * ArmLifted and HasWeight state. Status is tied to FirstSignalTime: setting it to Lifting stamps
 * the time once, and construction already does that. BinLiftEventArgs carries a batch of these
 * records to event handlers, and HopperWasteType pairs a hopper number with a waste type.
 */
using System;
using System.Collections.Generic;

namespace RMSLib.AppData.BinCollecting
{
    public class BinLiftData 
    {
        private string m_jobNumber;

        public BinLiftData()
        {
            // FirstSignalTime must hold MinValue before Status is assigned below, because the
            // Status setter only stamps the time while it still holds MinValue; so every new
            // instance gets the current local time as its first signal time.
            this.FirstSignalTime = DateTime.MinValue;
            this.Status = BinLiftStatus.Lifting;
        }

        public BinLiftData(string wasteType)
            :this()
        {
            this.WasteType = wasteType;
        }

        /// <summary>
        /// Settable only inside the class, so the Status setter is the one place that stamps it.
        /// </summary>
        public DateTime FirstSignalTime { get; private set; }
        public string JobNumber
        {
            get
            {
                return this.m_jobNumber;
            }
            set
            {
                this.m_jobNumber = value;
            }
        }

        /// <summary>
        /// The building where the waste was collected
        /// </summary>
        public Building Building { get; set; }

        private BinLiftStatus m_status ;
        /// <summary>
        /// Wait for both RFID TAG and Arm Lifted signal.
        /// </summary>
        public BinLiftStatus Status
        {
            get
            {
                return this.m_status;
            }
            set
            {
                this.m_status = value;
                // Only the first move to Lifting stamps the time. Example: an instance built at
                // 10:00, set to another status, then back to Lifting at 10:05 keeps
                // FirstSignalTime at 10:00.
                if (this.m_status == BinLiftStatus.Lifting && this.FirstSignalTime == DateTime.MinValue)
                {
                    this.FirstSignalTime = DateTime.Now;
                }
            }
        }

        public bool ExpectingArmLift { get; set; }
        public bool ExpectingRfidTag { get; set; }
        public bool ExpectingWeight { get; set; }

        public bool HasMissingData
        {
            get
            {
                // Checks run in the order tag, arm, weight and stop at the first expected signal
                // that is absent; with no Expecting flag set the result is false. Example:
                // ExpectingWeight true and WeightInKg null gives true even when the tag and arm
                // flags are satisfied.
                if (this.ExpectingRfidTag && !this.HasRfidTag)
                {
                    return true;
                }
                if (this.ExpectingArmLift && !this.ArmLifted)
                {
                    return true;
                }
                if (this.ExpectingWeight && !this.HasWeight)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>Arm Lifts the cache.</summary>
        public bool ArmLifted { get; set; }
        public DateTime ArmLiftedTime { get; set; }
        //===================================================================  RFID TAG  ===
        string m_rfidTagID;
        public string RfidTagID
        {
            get
            {
                return this.m_rfidTagID;
            }
            set
            {
                this.m_rfidTagID = value;
            }
        }

        private bool m_rfidTagDetected = false;
        public bool HasRfidTag
        {
            get { return this.m_rfidTagDetected; }
            set { this.m_rfidTagDetected = value; }
        }

        DateTime m_rfidTagTime;
        public DateTime RfidTagTime
        {
            get
            {
                return this.m_rfidTagTime;
            }
            set
            {
                this.m_rfidTagTime = value;
            }
        }

        //===================================================================  Weight  ===
        
        float? m_weightInKg;
        /// <summary>
        /// Null means no weight has been received; 0 is a real reading here, so HasWeight is true
        /// for 0 kg, unlike BinItem.HasWeight, which treats 0 as no weight.
        /// </summary>
        public float? WeightInKg
        {
            get
            {
                return m_weightInKg;
            }
            set
            {
                m_weightInKg = value;
            }
        }

        public bool HasWeight
        {
            get { return m_weightInKg.HasValue; }
        }

        DateTime m_weightTime=DateTime.MinValue;
        public DateTime WeightTime
        {
            get
            {
                return this.m_weightTime;
            }
            set
            {
                this.m_weightTime = value;
            }
        }

        /// <summary>
        /// For cafeteria only. Using these properties to sum waste lifting data by hopper number and waste type to support multi hopper service.
        /// </summary>
        private string m_hopperNum;
        public string HopperNum
        {
            get
            {
                return this.m_hopperNum;
            }
            set
            {
                this.m_hopperNum = value;
            }
        }
        private string m_wasteType;
        public string WasteType
        {
            get
            {
                return this.m_wasteType;
            }
            set
            {
                this.m_wasteType = value;
            }
        }

        //===================================================================
        public override string ToString()
        {
            // A null WeightInKg prints as an empty value before "Kg".
            return string.Format("BinLiftData [Status:{0}, RFIDTag:{1}, ArmLifted:{2}, Weight:{3} Kg, Job:{4}]",
                this.Status, this.RfidTagID, this.ArmLifted, this.WeightInKg, this.JobNumber);
        }
    }//end of: public class BinLiftData

    public class BinLiftEventArgs : EventArgs
    {
        private readonly List<BinLiftData> m_liftedBins = new List<BinLiftData>();

        /// <summary>
        /// The bins are copied into the args' own list, so later adds or removes on the caller's
        /// list do not show here, though the BinLiftData objects themselves are shared; a null list
        /// makes AddRange throw ArgumentNullException.
        /// </summary>
        public BinLiftEventArgs(List<BinLiftData> bins)
        {
            m_liftedBins.AddRange(bins);
        }

        /// <summary>
        /// Returns the internal list itself, so a handler that changes its contents changes it for
        /// every later reader of these args.
        /// </summary>
        public List<BinLiftData> LiftedBins
        {
            get { return m_liftedBins; }
        }

    }//end of: public class BinLiftEventArgs : EventArgs

    public class HopperWasteType
    {
        public string HopperNum;
        public string WasteType;
    }
}
