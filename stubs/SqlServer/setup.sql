-- Stand-in for SQL Server: the T-SQL functions and the string + operator that the project's SQL
-- uses, defined in PostgreSQL when the stand-in starts.
create or replace function getdate() returns timestamp language sql as $$ select localtimestamp(3) $$;
create or replace function isnull(anycompatible, anycompatible) returns anycompatible language sql immutable as $$ select coalesce($1, $2) $$;
create or replace function len(text) returns int language sql immutable as $$ select length(rtrim($1)) $$;
do $$
begin
    if not exists (select 1 from pg_operator where oprname = '+' and oprleft = 'text'::regtype and oprright = 'text'::regtype) then
        create operator + (leftarg = text, rightarg = text, function = textcat);
    end if;
end $$;
