/*
 * Holds customer contact details together with a list of positions the contact can hold, each
 * selectable with change notification for binding.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.DCSR.Models
{
    /// <summary>
    /// Values are explicit and not contiguous; code that converts from numbers must use these exact
    /// values.
    /// </summary>
    public enum PositionCode
    {
        ServicePurchaser = 3,
        ServiceContractRenewal = 4,
        ServiceSchedulingContact = 5,
        ServiceComplianceContact = 7,
        TechnicianContact = 9,
    }
    [Serializable()]
    public class Position : NotifyPropertyBase
    {
        public PositionCode Code { get; set; }
        public string Name { get; set; }

        private bool _isSelected = false;
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged(nameof(IsSelected));
                }
            }
        }
        
    }
    [Serializable()]
    public class CustomerContactInfo
    {
        public string CustomerContact { get; set; }
        public string Phone { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null until assigned.
        /// </summary>
        public List<Position> Positions { get; set; }
        public string Email { get; set; }
    }
}
