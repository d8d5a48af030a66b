/*
 * Replaces the SQL Server trigger on [Yasen].[FirePreventionLiability] that writes change events
 * into _DataEvent. Apply runs the guarded drop script and then creates the trigger from
 * newTrigger. Revert runs the same drop and recreates the trigger from oldTrigger. The two trigger
 * texts differ only in the duplicate check: newTrigger casts @cid to char(256) before comparing it
 * with cKeyId, and oldTrigger compares @cid as it is. Both methods go through the Database
 * provider, which must be assigned before either is called.
 */
namespace UpdateDb.Galretia.Year2019
{
    using ELNOVIK.Migrator.Framework;

    /// <summary>
    /// Обновление тригера для противопожарных мероприятий
    /// </summary>
    [Migration(3720)]
    public class v3720ModifyFirePreventionLiabilityTrigger : IMigration
    {
		/// <summary>
		/// Guarded by IF EXISTS, so it does nothing when the trigger is absent, and both Apply and
		/// Revert can run it first whatever the current state of the database.
		/// </summary>
		const string dropTrigger =
@"
IF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[Yasen].[ISS_DETrigger_FirePreventionLiability]'))
DROP TRIGGER [Yasen].[ISS_DETrigger_FirePreventionLiability]";

		/// <summary>
		/// Fires after insert, update and delete. When inserted has rows, each key gets an event
		/// with nEventID 1; an update also fills inserted, so it is logged the same way. Only when
		/// inserted is empty are the deleted rows logged, with nEventID 3. A key is skipped if
		/// _DataEvent already holds a row with that key and event number, so updating the same row
		/// twice adds one event 1, not two. ExtraData carries the affected row serialized with FOR
		/// XML AUTO.
		/// </summary>
		const string newTrigger =
@"
GO
SET ANSI_NULLS ON
GO
SET QUOTED_IDENTIFIER ON
GO
CREATE TRIGGER [Yasen].[ISS_DETrigger_FirePreventionLiability]
ON [Yasen].[FirePreventionLiability] AFTER INSERT, UPDATE, DELETE AS
declare @objid int
declare @crcvr char(10)
DECLARE @cid uniqueidentifier
set @objid = (select top 1 object_id from sys.objects where name='FirePreventionLiability')
set @crcvr = 'ISServer'
if (select count(*) from inserted) > 0
begin
	DECLARE insert_cusror CURSOR FOR 
	SELECT FirePreventionLiabilityId from inserted;
	OPEN insert_cusror;
	FETCH NEXT FROM insert_cusror 
	INTO @cid;
	WHILE @@FETCH_STATUS = 0
	BEGIN
		if not exists(select cKeyId from _DataEvent where cKeyId = CAST(@cid AS char(256)) and nEventID=1)
		begin	    
			insert into _DataEvent (id, object_id, cKeyID, nEventID, cRcvr, ExtraData) 
				select NEWID(), @objid, I.FirePreventionLiabilityId, 1, @crcvr, (select cast((select * from inserted FirePreventionLiability where FirePreventionLiabilityId=I.FirePreventionLiabilityId for xml auto ) as xml))
				from inserted I
				where I.FirePreventionLiabilityId = @cid
		end
		FETCH NEXT FROM insert_cusror 
		INTO @cid;
	END
	CLOSE insert_cusror;
	DEALLOCATE insert_cusror;
end
else
begin
	if (select count(*) id from deleted) > 0 
	begin

		DECLARE deleted_cusror CURSOR FOR 
		SELECT FirePreventionLiabilityId from deleted;
		OPEN deleted_cusror;
		FETCH NEXT FROM deleted_cusror 
		INTO @cid;
		WHILE @@FETCH_STATUS = 0
		BEGIN
			if not exists(select cKeyId from _DataEvent where cKeyId = CAST(@cid AS char(256)) and nEventID=3)
			begin	    
				insert into _DataEvent (id, object_id, cKeyID, nEventID, cRcvr, ExtraData) 
					select NEWID(), @objid, I.FirePreventionLiabilityId, 3, @crcvr, (select cast((select * from deleted FirePreventionLiability where FirePreventionLiabilityId=I.FirePreventionLiabilityId for xml auto ) as xml))
					from deleted I
					where I.FirePreventionLiabilityId = @cid
			end
			FETCH NEXT FROM deleted_cusror 
			INTO @cid;
		END
		CLOSE deleted_cusror;
		DEALLOCATE deleted_cusror;

	end
end";

		const string oldTrigger =
@"
GO
SET ANSI_NULLS ON
GO
SET QUOTED_IDENTIFIER ON
GO
CREATE TRIGGER [Yasen].[ISS_DETrigger_FirePreventionLiability]
ON [Yasen].[FirePreventionLiability] AFTER INSERT, UPDATE, DELETE AS
declare @objid int
declare @crcvr char(10)
DECLARE @cid uniqueidentifier
set @objid = (select top 1 object_id from sys.objects where name='FirePreventionLiability')
set @crcvr = 'ISServer'
if (select count(*) from inserted) > 0
begin
	DECLARE insert_cusror CURSOR FOR 
	SELECT FirePreventionLiabilityId from inserted;
	OPEN insert_cusror;
	FETCH NEXT FROM insert_cusror 
	INTO @cid;
	WHILE @@FETCH_STATUS = 0
	BEGIN
		if not exists(select cKeyId from _DataEvent where cKeyId = @cid and nEventID=1)
		begin	    
			insert into _DataEvent (id, object_id, cKeyID, nEventID, cRcvr, ExtraData) 
				select NEWID(), @objid, I.FirePreventionLiabilityId, 1, @crcvr, (select cast((select * from inserted FirePreventionLiability where FirePreventionLiabilityId=I.FirePreventionLiabilityId for xml auto ) as xml))
				from inserted I
				where I.FirePreventionLiabilityId = @cid
		end
		FETCH NEXT FROM insert_cusror 
		INTO @cid;
	END
	CLOSE insert_cusror;
	DEALLOCATE insert_cusror;
end
else
begin
	if (select count(*) id from deleted) > 0 
	begin

		DECLARE deleted_cusror CURSOR FOR 
		SELECT FirePreventionLiabilityId from deleted;
		OPEN deleted_cusror;
		FETCH NEXT FROM deleted_cusror 
		INTO @cid;
		WHILE @@FETCH_STATUS = 0
		BEGIN
			if not exists(select cKeyId from _DataEvent where cKeyId = @cid and nEventID=3)
			begin	    
				insert into _DataEvent (id, object_id, cKeyID, nEventID, cRcvr, ExtraData) 
					select NEWID(), @objid, I.FirePreventionLiabilityId, 3, @crcvr, (select cast((select * from deleted FirePreventionLiability where FirePreventionLiabilityId=I.FirePreventionLiabilityId for xml auto ) as xml))
					from deleted I
					where I.FirePreventionLiabilityId = @cid
			end
			FETCH NEXT FROM deleted_cusror 
			INTO @cid;
		END
		CLOSE deleted_cusror;
		DEALLOCATE deleted_cusror;

	end
end";

		public void Apply()
		{
			// The drop has to come first, since CREATE TRIGGER fails while a trigger with that
			// name already exists.
			Database.ExecuteNonQuery(dropTrigger);
			Database.ExecuteNonQuery(newTrigger);
		}

		public void Revert()
		{
			// Same order as Apply: remove whichever version is installed, then create the old text
			// under the now free name.
			Database.ExecuteNonQuery(dropTrigger);
			Database.ExecuteNonQuery(oldTrigger);
		}

		public string Name
        {
            get { return "Обновление тригера для противопожарных мероприятий"; }
        }

        public ITransformationProvider Database { get; set; }
    }
}
