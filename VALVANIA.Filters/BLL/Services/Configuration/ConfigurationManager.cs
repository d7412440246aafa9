using System;
using System.Collections.Generic;
using System.Linq;
using VALVANIA.Filters.BLL.Contracts.DomainDTO;

namespace VALVANIA.Filters.BLL.Services.Configuration
{
    /// <summary>
    /// Хранит вопросы конфигурации, которыми другие плагины сообщают о себе
    /// </summary>
    public class ConfigurationManager
    {
        private readonly List<Func<(bool, string, string, IEnumerable<int>, IEnumerable<int>)>> _questions = new();

        /// <summary>
        /// Добавить вопрос конфигурации: (плагин доступен, имя, префикс, категории, дополнительные категории)
        /// </summary>
        public void AddConfigurationQuestion(Func<(bool, string, string, IEnumerable<int>, IEnumerable<int>)> question)
        {
            _questions.Add(question);
        }

        /// <summary>
        /// Задать все вопросы заново и вернуть конфигурации доступных плагинов
        /// </summary>
        public ICollection<ConfigurationDTO> GetConfigurations()
        {
            return _questions
                .Select(question => question())
                .Where(answer => answer.Item1)
                .Select(answer => new ConfigurationDTO
                {
                    PluginName = answer.Item2,
                    PluginPrefix = answer.Item3,
                    Categories = answer.Item4.ToList(),
                    AdditionalCategories = answer.Item5.ToList(),
                })
                .ToList();
        }
    }
}
