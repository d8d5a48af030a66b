namespace UpdateDb.Galretia.Year2012
{
    using ELNOVIK.Migrator.Framework;

    using UpdateDb.Galretia.Year2012.Helpers;
    using UpdateDb.Galretia.Year2012.Model;

    // Установки передачи данных
    [Migration(660)]
    public class v660 : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Изменение политик передачи данных в Новосибриске"; }
        }

        public void Apply()
        {
            var helper = new DataSendPolicyHelper(Database);
            // Устанавливаем политики для Новосибирска:
            // 1. Группа "Авиабаза" (без "Гослесфонд"), поле "Nalet" = $Childs
            var novOffice = helper.GetGroup("Новосибирск.Авиабаза");
            // Only the Nalet field is routed to "$Childs" for the Novosibirsk aviation base group.
            helper.SetSendPolicy(novOffice, "Nalet", new[] { "$Childs" }, false);

            // перемещаем абонентов
            // 2. Группа "Авиаотделение" (с/т "Галоша-140", "История-коорд", "История-надз"), поле "_Message" = $AllBranch
            var novAvia = helper.GetGroup("Новосибирск.Авиаотделение");
            // The group is created only when it does not exist yet, so re-running this does not
            // make a duplicate. It goes under "Стационарные", whose lookup must succeed, or .id
            // throws.
            if (novAvia == null)
                novAvia = helper.CreateGroup("Новосибирск.Авиаотделение", helper.GetGroup("Стационарные").id.ToString(), false);

            // Moves subscribers 9072 through 9075 into the group. The exact behaviour of the range
            // is set by DataSendPolicyHelper.SetGroup.
            helper.SetGroup(9072, 9075, novAvia);
            helper.SetSendPolicy(novAvia, "_Message", new[] { "$AllBranch" }, false);

            // 3. Группа "БКПО" (с/т "Заря ЖКУ", "История-ХМАО-Сиб"), поле "_Message" = $AllBranch
            var bkpo = helper.GetGroup("Новосибирск.БКПО"); ;
            // Created under "Мобильные", with true where the aviation branch group passes false.
            if (bkpo == null)
                bkpo = helper.CreateGroup("Новосибирск.БКПО", helper.GetGroup("Мобильные").id.ToString(), true);

            // Subscribers 9076 through 9078 are moved into the BKPO group.
            helper.SetGroup(9076, 9078, bkpo);
            helper.SetSendPolicy(bkpo, "_Message", new[] { "$AllBranch" }, false);
        }

        public void Revert()
        {
            // удаление данного объекта не требуется
        }
    }
}
