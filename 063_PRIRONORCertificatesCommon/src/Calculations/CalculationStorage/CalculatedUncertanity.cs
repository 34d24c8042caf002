/*
 * Collects uncertainty component values computed during measurement creation or editing in one
 * shared, lazily created instance, and groups them into calibration entries keyed by order and
 * load. Callers use the two public store overloads, which pick the component and calibration types
 * and forward to the generic store method. That method finds or creates the matching calibration
 * and its component for the option, then sets one property on the component. ToModel later gathers
 * the calibrations holding at-calibration or in-use components, sorted by Order, and
 * ClearUncertanityComponents drops entries for an option. While StopStoring is true, storing does
 * nothing.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;
using System.Linq.Expressions;
using System.Linq;


namespace PRIRONOR.Certificates.Common.Calculations.CalculationStorage
{
    public class CalculatedUncertanity
    {
        /// <summary>
        /// Lazy creates the single instance on the first read of Instance, and the protected
        /// constructor leaves only subclasses able to make further instances.
        /// </summary>
        private static Lazy<CalculatedUncertanity> instance = new Lazy<CalculatedUncertanity>(() => new CalculatedUncertanity());

        public static CalculatedUncertanity Instance
        {
            get { return instance.Value; }
        }

        public bool StopStoring { get; set; } = false;

        protected List<UncertanityCalibration> Calibration { get; set; }

        protected CalculatedUncertanity()
        {
            this.Calibration = new List<UncertanityCalibration>();
        }

        public void StoreUncertanityComponent(Expression<Func<ExtendedUncertaintyAtCalibrationComponent, object>> propertySelector, dynamic propertyValue, int order, Options option, double load)
        {
            this.StoreUncertanityComponent<ExtendedUncertaintyAtCalibrationComponent, UncertanityAtCalibration>(propertySelector, propertyValue, order, option, null, load);
        }

        public void StoreUncertanityComponent(Expression<Func<UncertanityInUseComponent, object>> propertySelector, dynamic propertyValue, PRIRONOR.Certificates.Common.Models.Range range, Options option, double minLoad)
        {
            // The in-use overload passes range.Number as the order and range.MaxCapacity as the
            // max load, with minLoad as the lower bound, while the at-calibration overload passes
            // null for the min load.
            this.StoreUncertanityComponent<UncertanityInUseComponent, UncertanityInUseCalibration>(propertySelector, propertyValue, range.Number, option, minLoad, range.MaxCapacity);
        }

        public UncertanityComponents ToModel()
        {
            UncertanityComponents model = new UncertanityComponents();
            model.AtCalibration.AddRange(this.GetUncartanities<ExtendedUncertaintyAtCalibrationComponent>());
            // In-use entries are converted with as, so any calibration that is not an
            // UncertanityInUseCalibration would appear in the list as null.
            model.InUse.AddRange(this.GetUncartanities<UncertanityInUseComponent>().Select(x => x as UncertanityInUseCalibration));
            return model;
        }

        public void ClearUncertanityComponents(Options option)
        {
            // Removes a whole calibration entry when any of its test points has the given option,
            // so components stored for other options in that entry go too.
            this.Calibration.RemoveAll(x => x.TestPoints.Count(y => y.Option == option) > 0);
        }

        /// <summary>
        /// Method for storing uncertanity component that is calculated during measurement creation or editing
        /// </summary>
        /// <typeparam name="T">uncertanity component type</typeparam>
        /// <param name="propertySelector">expression for selecting uncertanity component property</param>
        /// <param name="propertyValue">value of selected property</param>
        /// <param name="order">order in use</param>
        /// <param name="option">as found, as left or both</param>
        /// <param name="minLoad">min load in use</param>
        /// <param name="maxLoad">max load in use</param>
        private void StoreUncertanityComponent<T, K>(Expression<Func<T, object>> propertySelector, dynamic propertyValue, int order, Options option, double? minLoad, double maxLoad)
            where T : UncertanityComponent
            where K : UncertanityCalibration
        {
            if (this.StopStoring)
            {
                return;
            }

            // AsLeftOnly values are stored under AsLeft, so both options share one component per
            // calibration.
            if (option == Options.AsLeftOnly)
            {
                option = Options.AsLeft;
            }

            var filter = new UncertanityFilter() { Load = maxLoad, Order = order, MinValue = minLoad };
            // The first calibration of type K whose MatchComponent accepts the filter built from
            // order and loads is reused.
            var calibration = this.Calibration.OfType<K>().FirstOrDefault(x => x.MatchComponent(filter));
            var component = calibration?.TestPoints.FirstOrDefault(x => x.GetType() == typeof(T) && x.Option == option);

            if (calibration == null)
            {
                if (typeof(K) == typeof(UncertanityInUseCalibration))
                {
                    // The constructor arguments differ by type: in-use calibrations take order,
                    // min load and max load, and the others take order and load.
                    calibration = Activator.CreateInstance(typeof(K), order, minLoad, maxLoad) as K;
                }else
                {
                    calibration = Activator.CreateInstance(typeof(K), order, maxLoad) as K;
                }
                
                this.Calibration.Add(calibration);
            }

            // The component is also null when the calibration was just created, so a new component
            // is added to the new calibration.
            if (component == null)
            {
                component = Activator.CreateInstance(typeof(T), option) as T;
                calibration.TestPoints.Add(component);
            }
            
            component.SetPropertyValue(propertySelector, propertyValue);
        }

        /// <summary>
        /// Pairs each calibration with its test points and keeps the pairs whose point is exactly
        /// of type T. It then sorts them by Order and removes duplicates, so a calibration holding
        /// several such points appears once.
        /// </summary>
        private IEnumerable<UncertanityCalibration> GetUncartanities<T>() where T : UncertanityComponent
        {
            return this.Calibration
                .SelectMany(
                calibration => calibration.TestPoints,
                (calibration, item) => new { calibration, item })
                .Where(a => a.item.GetType() == typeof(T))
                .OrderBy(a => a.calibration.Order)
                .Select(a => a.calibration)
                .Distinct();
        }
    }
}
