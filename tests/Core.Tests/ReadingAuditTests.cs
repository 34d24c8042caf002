using System;
using System.Collections.Generic;
using System.Windows.Input;
using NorreRo.Core.Models.DataIntegrity.AuditRules;
using NorreRo.Core.Models.DataIntegrity.Options;
using Xunit;

namespace Core.Tests
{
    public class ReadingAuditTests
    {
        private sealed class Command : ICommand
        {
            private readonly Action<object> _execute;
            public Command(Action<object> execute) => _execute = execute;
            public event EventHandler CanExecuteChanged { add { } remove { } }
            public bool CanExecute(object parameter) => true;
            public void Execute(object parameter) => _execute(parameter);
        }

        private sealed class Audit : IReadingAudit
        {
            public Audit(string name, List<string> log, bool stops = false)
            {
                BeforeAuditCommand = new Command(_ => log.Add("before " + name));
                AuditCommand = new Command(o =>
                {
                    log.Add(name);
                    if (stops) ((IAuditOption)o).Append(new StopAudit());
                });
            }

            public ICommand BeforeAuditCommand { get; }
            public ICommand AuditCommand { get; }
        }

        [Fact]
        public void An_audit_that_stops_the_pass_skips_the_later_audits()
        {
            var log = new List<string>();
            var audits = new ReadingAuditCollection(new Audit("first", log, stops: true), new Audit("second", log));

            audits.BeforeAuditCommand.Execute(null);
            Assert.False(audits.Handled);
            audits.AuditCommand.Execute(null);

            Assert.Equal(new[] { "before first", "before second", "first" }, log);
            Assert.True(audits.Handled);
        }

        [Fact]
        public void A_fixed_option_that_is_not_satisfiable_keeps_every_audit_from_running()
        {
            var log = new List<string>();
            var audits = new ReadingAuditCollection(new WithAuditRequired(), new Audit("only", log));

            audits.BeforeAuditCommand.Execute(new WithAuditRequired());
            audits.AuditCommand.Execute(new WithAuditRequired());

            Assert.Empty(log);
            Assert.True(audits.Handled);
        }
    }
}
