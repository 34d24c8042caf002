/*
 * Holds one burette calibration result as ten bindable ViewModelProperty values, each created with
 * the validation-message-changed option. Update copies the tested and dispensed volumes, the mean,
 * the uncertainty, and the value, limit and verdict of both the systematic and the random error
 * from a calculation DTO. Clear blanks them again, and both methods write with
 * ValueChangeEvents.EMPTY. Dispose releases every property once, after which the object should not
 * be used.
 */
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;

namespace NorreRo.BurCalCert.Screens.BuretteCalibration.ViewModels
{
    /// <summary>
    /// Контейнер с результатами вычисления
    /// </summary>
    public record BuretteScreenResultBoxViewModelResultData : IDisposable
    {
        #region Измеренные, записанные и вычисленные значения

        /// <summary>
        /// объем выдачи, мл
        /// </summary>
        public ViewModelProperty<decimal?> VolumeDispensed { get; private set; } = new(ViewModelPropertyOptions.VALIDATION_MESSAGE_CHANGED_EVENT);

        /// <summary>
        /// Объем проверки
        /// </summary>
        public ViewModelProperty<decimal?> VolumeTested { get; private set; } = new(ViewModelPropertyOptions.VALIDATION_MESSAGE_CHANGED_EVENT);

        /// <summary>
        /// среднее значение
        /// </summary>
        public ViewModelProperty<decimal?> Mean { get; private set; } = new(ViewModelPropertyOptions.VALIDATION_MESSAGE_CHANGED_EVENT);

        /// <summary>
        /// неопределённость
        /// </summary>
        public ViewModelProperty<decimal?> Uncertainty { get; private set; } = new(ViewModelPropertyOptions.VALIDATION_MESSAGE_CHANGED_EVENT);

        /// <summary>
        /// систематическая погрешность
        /// </summary>
        public ViewModelProperty<decimal?> SystematicErrorValue { get; private set; } = new(ViewModelPropertyOptions.VALIDATION_MESSAGE_CHANGED_EVENT);

        /// <summary>
        /// Точка граничаной опустимой погрешности систематическая
        /// </summary>
        public ViewModelProperty<decimal?> SystematicErrorMPE { get; private set; } = new(ViewModelPropertyOptions.VALIDATION_MESSAGE_CHANGED_EVENT);

        /// <summary>
        /// Результат вычисления систематическая погрешность
        /// </summary>
        public ViewModelProperty<TestResult> SystematicErrorStatus { get; private set; } = new(ViewModelPropertyOptions.VALIDATION_MESSAGE_CHANGED_EVENT);

        /// <summary>
        /// случайная погрешность
        /// </summary>
        public ViewModelProperty<decimal?> RandomErrorValue { get; private set; } = new(ViewModelPropertyOptions.VALIDATION_MESSAGE_CHANGED_EVENT);

        /// <summary>
        /// Точка граничаной опустимой погрешности случайная
        /// </summary>
        public ViewModelProperty<decimal?> RandomErrorMPE { get; private set; } = new(ViewModelPropertyOptions.VALIDATION_MESSAGE_CHANGED_EVENT);

        /// <summary>
        /// Результат вычисления случайная погрешность
        /// </summary>
        public ViewModelProperty<TestResult> RandomErrorStatus { get; private set; } = new(ViewModelPropertyOptions.VALIDATION_MESSAGE_CHANGED_EVENT);
        #endregion

        #region Методы
        /// <summary>
        /// Обновить данными DTO
        /// </summary>
        /// <param name="dto">данные</param>
        public void Update(BuretteCalibrationCalculationDto dto)
        {
            // Выдан
            VolumeTested.SetValue(dto?.VolumeTested, ValueChangeEvents.EMPTY);
            // Отмерен
            VolumeDispensed.SetValue(dto?.DispensedVolume, ValueChangeEvents.EMPTY);
            // Среднее
            Mean.SetValue(dto?.MeanNormalized, ValueChangeEvents.EMPTY);
            // Неопределенность
            Uncertainty.SetValue(dto?.Uncertainty, ValueChangeEvents.EMPTY);
            // Систематическая
            SystematicErrorValue.SetValue(dto?.SystematicError.Error, ValueChangeEvents.EMPTY);
            // Like the other dto?. chains, a null dto makes this whole expression null, so
            // Update(null) empties the box instead of throwing.
            SystematicErrorMPE.SetValue(dto?.SystematicError.MPE, ValueChangeEvents.EMPTY);
            // The status property is not nullable, so ?? default turns the null from a missing dto
            // into the default TestResult. Update(null) therefore gives the same status that Clear
            // sets.
            SystematicErrorStatus.SetValue(dto?.SystematicError.Result ?? default, ValueChangeEvents.EMPTY);
            // Случайная
            RandomErrorValue.SetValue(dto?.RandomError.Error, ValueChangeEvents.EMPTY);
            RandomErrorMPE.SetValue(dto?.RandomError.MPE, ValueChangeEvents.EMPTY);
            // Same fallback as the systematic status: a null dto yields the default TestResult
            // rather than a null.
            RandomErrorStatus.SetValue(dto?.RandomError.Result ?? default, ValueChangeEvents.EMPTY);
        }

        /// <summary>
        /// Очистить данные
        /// </summary>
        public void Clear()
        {
            // Выдан
            VolumeTested.SetValue(null, ValueChangeEvents.EMPTY);
            // Отмерен
            VolumeDispensed.SetValue(null, ValueChangeEvents.EMPTY);
            // Среднее
            Mean.SetValue(null, ValueChangeEvents.EMPTY);
            // Неопределенность
            Uncertainty.SetValue(null, ValueChangeEvents.EMPTY);
            // Систематическая
            SystematicErrorValue.SetValue(null, ValueChangeEvents.EMPTY);
            SystematicErrorMPE.SetValue(null, ValueChangeEvents.EMPTY);
            // Here default is inferred as TestResult from the property type, so after Clear the
            // object is in exactly the state that Update(null) produces.
            SystematicErrorStatus.SetValue(default, ValueChangeEvents.EMPTY);
            // Случайная
            RandomErrorValue.SetValue(null, ValueChangeEvents.EMPTY);
            RandomErrorMPE.SetValue(null, ValueChangeEvents.EMPTY);
            RandomErrorStatus.SetValue(default, ValueChangeEvents.EMPTY);
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// Guards Dispose(bool) so the properties are released only on the first call, and any
        /// later Dispose calls do nothing.
        /// </summary>
        private bool _disposedValue;

        /// <summary>
        /// This follows the standard dispose pattern. The type declares no finalizer, so in this
        /// code the method is reached through Dispose() with disposing true. Derived records can
        /// override it to add their own cleanup.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // Releases all ten properties in declaration order. A property added to the
                    // class must also be disposed here, or it will not be released.
                    VolumeDispensed.Dispose();
                    VolumeTested.Dispose();
                    Mean.Dispose();
                    Uncertainty.Dispose();
                    SystematicErrorValue.Dispose();
                    SystematicErrorMPE.Dispose();
                    SystematicErrorStatus.Dispose();
                    RandomErrorValue.Dispose();
                    RandomErrorMPE.Dispose();
                    RandomErrorStatus.Dispose();
                }

                // Set outside the disposing branch so the object counts as disposed on either
                // path.
                _disposedValue = true;
            }
        }

        /// <summary>
        /// Public entry point, which always passes disposing true so the managed properties are
        /// released.
        /// </summary>
        public void Dispose()
        {
            // Не изменяйте этот код. Разместите код очистки в методе "Dispose(bool disposing)".
            Dispose(disposing: true);
            // Tells the garbage collector not to run a finalizer for this object, since its
            // cleanup has already run.
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
