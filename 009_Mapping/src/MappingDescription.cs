using VALVANIA.Mapping.Test;
