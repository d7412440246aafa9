using Autodesk.Revit.DB;

namespace VALVANIA.Filters.BLL.Services.Revit.Preprocessors;

/// <summary>
/// Класс для обработки траназнкций и удобства резолвинга ошибок.
/// </summary>
public class WarningSwallower : IFailuresPreprocessor
{
    /// <summary>
    /// Метод <c>IFailuresPreprocessor.PreprocessFailures</c> вызывается инфраструктурой
    /// по окончанию транзакции. Метод проверяет наличие предупреждения
    /// и удаляет его при обнаружении.
    /// </summary>
    public FailureProcessingResult PreprocessFailures(
        FailuresAccessor failuresAccessor)
    {
        IList<FailureMessageAccessor> failureMessages
          = failuresAccessor.GetFailureMessages();

        FailureSeverity failureSeverity = failuresAccessor.GetSeverity();

        // Any overall error severity rolls the transaction back before individual messages are
        // inspected.
        if (failureSeverity == FailureSeverity.Error)
        {
            return FailureProcessingResult.ProceedWithRollBack;
        }

        // With no messages there is nothing to delete or resolve, so processing continues
        // normally.
        if (failureMessages.Count == 0)
            return FailureProcessingResult.Continue;

        foreach (FailureMessageAccessor fma in failureMessages)
        {
            FailureSeverity fs = fma.GetSeverity();

            if (fs == FailureSeverity.Warning)
            {
                // Warnings are removed so they never reach the user.
                failuresAccessor.DeleteWarning(fma);
            }
            else if (fs == FailureSeverity.Error)
            {
                List<ElementId> elements = fma.GetFailingElementIds().ToList();

                // Failing elements are deleted only when the accessor permits it; the failure is
                // resolved in either case.
                if (failuresAccessor.IsElementsDeletionPermitted(elements))
                {
                    failuresAccessor.DeleteElements(elements);
                }

                failuresAccessor.ResolveFailure(fma);
            }
        }

        // Warnings are deleted and errors resolved, so the transaction goes on and its changes are
        // kept.
        return FailureProcessingResult.Continue;
    }
}
